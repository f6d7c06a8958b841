/*
 * Builds the visual elements for each grid cell: a Border container whose padding, grid lines and
 * background depend on the panel type, plus content chosen from the row and column, such as text,
 * check boxes, data templates, sort glyphs, tree toggles, outline buttons and editors. CreateCell
 * and CreateCellEditor are the entry points: each first calls CreateCellBorder, then a content
 * builder for the cell type, then CustomizeSellaRex, which layers selection or cursor colors and
 * the row and column SellaRex styles onto the border. Composite content is assembled through
 * SetBorderContent, which moves the border's current child into a two-column Grid. One static
 * SellaRex is shared for all selection coloring. ClearCaches releases the two template caches and
 * detaches the bordered elements that are tracked in one of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using C1.Util;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Enables custom cell rendering for <see cref="BrateTra"/>.
    /// </summary>
    public partial class CellFactory : ICellFactory, ICustomCellRender
    {
        #region object model
        #region static
#pragma warning disable CA2211
        /// <summary>
        /// Default cell padding, 4 units left and right and none vertically. Thickness is a struct,
        /// so methods that read it into a local and adjust that local never change this shared
        /// value.
        /// </summary>
        static Thickness _padding = new Thickness(4, 0, 4, 0);
        /// <summary>
        /// Padding applied inside the error tooltip built by SetErrorTip.
        /// </summary>
        static Thickness _bdrError = new Thickness(4);
        /// <summary>
        /// Right and bottom grid lines, used for every header, footer and corner border.
        /// </summary>
        static Thickness _bdrFixed = new Thickness(0, 0, 1, 1);
        /// <summary>
        /// Right line only, used when just vertical grid lines are shown.
        /// </summary>
        static Thickness _bdrV = new Thickness(0, 0, 1, 0);
        /// <summary>
        /// Bottom line only, used when just horizontal grid lines are shown.
        /// </summary>
        static Thickness _bdrH = new Thickness(0, 0, 0, 1);
        /// <summary>
        /// Right and bottom lines, used when both line directions are shown, and for group rows in
        /// vertical-only mode.
        /// </summary>
        static Thickness _bdrA = new Thickness(0, 0, 1, 1);
        /// <summary>
        /// No lines at all; also clears the border of the error tooltip.
        /// </summary>
        static Thickness _bdrN = Util.Util.ThicknessEmpty;
        /// <summary>
        /// Returned by GetErrorImage; no code here assigns it.
        /// </summary>
        private static BitmapImage _imgError = null;

        /// <summary>
        /// Size given to polygon tree icons that have neither a width nor a height set, so they
        /// render at a fixed 12 by 16.
        /// </summary>
        private const int PathIconDefaultWidth = 12;
        private const int PathIconDefaultHeight = 16;
        private const double DefaultIconWidth = 10;
        private const double DefaultIconHeight = 10;

        /// <summary>
        /// A single SellaRex reused by CustomizeSellaRex for both selected and cursor cells. Its
        /// colors are overwritten before each Apply, so its values are only meaningful right after
        /// that assignment.
        /// </summary>
        private static SellaRex _csSelected = new SellaRex();
#pragma warning restore CA2211
        #endregion

        #region data templates caches

        // store templates per element.
        // we cache templates because creating them
        // every time cripples performance
        Dictionary<DataTemplate, List<UIElement>> _dtCache = new Dictionary<DataTemplate, List<UIElement>>();

        /// <summary>
        /// Elements tracked for ClearCaches, which looks up each key's parent Border and detaches
        /// it. Only the keys are read; the bool values are not.
        /// </summary>
        Dictionary<UIElement, bool> _dtRawCache = new Dictionary<UIElement, bool>();

        #endregion
        #endregion

        #region CreateCell
        /// <summary>
        /// Creates a cell.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra"/> that owns the panel.</param>
        /// <param name="cellType">Type of <see cref="CellType"/> to create.</param>
        /// <param name="rng"><see cref="CellRange"/> for the cell.</param>
        public virtual FrameworkElement CreateCell(BrateTra grid, CellType cellType, CellRange rng)
        {
            // The border is built even for an invalid range, so the caller always receives a
            // container it can place and measure.
            var b = CreateCellBorder(grid, cellType, rng);
            // An invalid range has no row or column to read, so the border is returned without
            // content or styles.
            if (!rng.IsValid)
            {
                return b;
            }
            // ColumnFooter and BottomLeft have no case here and keep an empty border, which still
            // receives styles below.
            switch (cellType)
            {
                // create content for cell
                case CellType.Cell:
                    // Leads to the data cell builder for the main panel: text, check box,
                    // template, group header or detail content.
                    CreateCellContent(grid, b, rng);
                    break;

                case CellType.ColumnHeader:
                    CreateColumnHeaderContent(grid, b, rng);
                    break;

                // create content for row header
                case CellType.RowHeader:
                    CreateRowHeaderContent(grid, b, rng);
                    break;

                // create content for top left cell
                case CellType.TopLeft:
                    CreateTopLeftContent(grid, b, rng);
                    break;
            }
            
            // apply cell styles, templates, and colors 
            CustomizeSellaRex(grid, cellType, rng, b, false);

            // Passing false selects the cursor colors rather than the editor colors in
            // CustomizeSellaRex.
            return b;
        }

        /// <summary>
        /// Creates a cell for <see cref="BrateTra"/> in editing mode.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra"/> that owns the panel.</param>
        /// <param name="cellType">Type of <see cref="CellType"/> to create.</param>
        /// <param name="rng"><see cref="CellRange"/> for the cell.</param>
        public virtual FrameworkElement CreateCellEditor(BrateTra grid, CellType cellType, CellRange rng)
        {
            // Same container as a display cell, including DataContext, padding and grid lines, so
            // the editor lines up exactly with the cell it covers.
            var b = CreateCellBorder(grid, cellType, rng);

            // The editor background replaces the row background here; CustomizeSellaRex may
            // replace it again with cursor colors.
            if (grid.EditorBackground != null)
            {
                b.Background = grid.EditorBackground;
            }

            // Unlike CreateCell, validity is checked through the grid, so the row and column
            // indexes below can be used safely.
            if (!grid.IsRangeValid(rng))
            {
                return b;
            }

            // CreateCellContentEditor runs before CustomizeSellaRex so that the content's
            // foreground and the selection styling are both in place before the toggle glyph wraps
            // the child.
            GridPanel panel = grid.Cells;
            // create content editor for cell
            CreateCellContentEditor(grid, b, rng);
            
            // apply cell styles, templates, and colors 
            CustomizeSellaRex(grid, cellType, rng, b, true);

            // fake icon with no click for group header
            var row = grid.Rows[rng.Row] as GroupRow;
            // Only group rows in the first visible column get the glyph. GetGlyphTree attaches
            // click handlers, but the toggle sits inside an editor, which is what the existing
            // comment calls a fake icon.
            if (row != null && rng.Column <= grid.Columns.FirstVisibleIndex)
            {
                // The row's foreground is handed to GetGlyphTree, which restores it on the icon
                // when the pointer leaves.
                Brush brush = row.GetActualForeground(grid);
                FrameworkElement toggle = GetGlyphTree(grid, row, row.IsCollapsed, brush);
                var cell = b.Child;
                // With autoCol 0 the glyph column sizes to the icon and the editor fills the
                // remaining width.
                SetBorderContent(b, toggle, cell, 0);
            }
            return b;
        }

        /// <summary>
        /// Applies custom styles to cells.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra" /> that owns the panel.</param>
        /// <param name="cellType">Type of <see cref="CellType" /> to create style for.</param>
        /// <param name="rng"><see cref="CellRange" /> for the cell.</param>
        /// <param name="bdr">The <see cref="Border" /> cell being styled.</param>
        public virtual void ApplySellaRexs(BrateTra grid, CellType cellType, CellRange rng, Border bdr)
        {
            // empty
        }

        /// <summary>
        /// Disposes the cell content.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra" /> that owns the panel.</param>
        /// <param name="cellType">Type of <see cref="CellType" /> to create.</param>
        /// <param name="cell">>The parent cell.</param>
        public virtual void DisposeCell(BrateTra grid, CellType cellType, FrameworkElement cell)
        {
            // Cells created here are always Borders; anything else is left untouched.
            var bdr = cell as Border;
            if (bdr != null)
            {
                // index column checkbox control
                if (bdr.Child is CheckBox)
                {
                    // Removes the handler that CreateCellContent attached for boolean cells, so a
                    // recycled border does not keep toggling check boxes.
                    bdr.PointerPressed-= bdr_PointerPressed;
                }
                // Clearing DataContext and Child releases the data item and the content tree, so
                // the border can be discarded or reused without holding them.
                bdr.DataContext = null;
                bdr.Child = null;
            }
        }
        #endregion

        #region CreateCellBorder
        /// <summary>
        /// Creates the border used as the container for the cell.
        /// </summary>
        /// <param name="grid">The <see cref="BrateTra" /> that owns this panel.</param>
        /// <param name="cellType">Type of <see cref="CellType" /> to create border for.</param>
        /// <param name="rng">The <see cref="CellRange" /> for the cell.</param>
        public virtual Border CreateCellBorder(BrateTra grid, CellType cellType, CellRange rng)
        {
            // The background is collected in a local so that every branch shares one fallback at
            // the end.
            var b = new Border();
            Brush background = null;
            switch (cellType)
            {
                // cells in the main panel (content cell)
                case CellType.Cell:
                    // Data cells take their DataContext from the row's item, so bindings created
                    // later in the content and editor builders resolve against that item.
                    Row row = grid.Rows[rng.Row];
                    // set container data context
                    b.DataContext = row.DataItem;
                    background = row.GetActualBackground(grid, rng);
                    // Line thickness follows the grid-lines setting and the row kind; see
                    // GetBorderThickness.
                    b.BorderThickness = GetBorderThickness(grid, rng);
                    b.BorderBrush = grid.ActualGridLinesBrush;
                    // Padding may include tree indentation for grouped data; see GetCellPadding.
                    b.Padding = GetCellPadding(grid, grid.Cells, rng);
                    break;

                // cells in the column header panel
                case CellType.ColumnHeader:
                    b.BorderThickness = _bdrFixed;
                    b.BorderBrush = grid.ActualHeaderGridLinesBrush;
                    b.Padding = GetCellPadding(grid, grid.ColumnHeaders, rng);
                    Brush columnHeaderBrush;
                    // A column header counts as selected when its whole column, expressed as row
                    // -1, reports any state other than None. The selected brush falls back to the
                    // normal header brush when it is not set.
                    if (grid.GetSelectedState(new CellRange(-1, rng.Column)) != SelectedState.None)
                    {
                        columnHeaderBrush = grid.ActualColumnHeaderSelectedBackground ?? grid.ActualColumnHeaderBackground;
                    }
                    else
                    {
                        columnHeaderBrush = grid.ActualColumnHeaderBackground;
                    }
                    background = columnHeaderBrush;
                    break;

                // cells in the column footer panel
                case CellType.ColumnFooter:
                    b.BorderThickness = _bdrFixed;
                    b.BorderBrush = grid.ActualHeaderGridLinesBrush;
                    // Footer padding is computed against the column header panel, so footers are
                    // indented the same way as the headers above them.
                    b.Padding = GetCellPadding(grid, grid.ColumnHeaders, rng);
                    background = grid.ActualColumnHeaderBackground;
                    break;

                // cells in the row header panel
                case CellType.RowHeader:
                    b.BorderThickness = _bdrFixed;
                    b.BorderBrush = grid.ActualHeaderGridLinesBrush;
                    b.Padding = _padding;
                    Brush rowHeaderBrush;
                    // Same rule as for column headers, using column -1 to query the selection
                    // state of the whole row.
                    if (grid.GetSelectedState(new CellRange(rng.Row, -1)) != SelectedState.None)
                    {
                        rowHeaderBrush = grid.ActualRowHeaderSelectedBackground ?? grid.ActualRowHeaderBackground;
                    }
                    else
                    {
                        rowHeaderBrush = grid.ActualRowHeaderBackground;
                    }
                    background = rowHeaderBrush;
                    break;

                // cells in the bottom left panel
                case CellType.BottomLeft:
                    b.BorderThickness = _bdrFixed;
                    b.BorderBrush = grid.ActualHeaderGridLinesBrush;
                    b.Padding = _padding;
                    background = grid.ActualRowHeaderBackground;
                    break;

                // cells in the top left panel
                case CellType.TopLeft:
                    background = grid.TopLeftCellBackground;
                    b.BorderThickness = _bdrFixed;
                    b.BorderBrush = grid.ActualHeaderGridLinesBrush;
                    b.Padding = _padding;
                    break;
            }
            // A transparent brush rather than null keeps the border hit-testable in XAML, so
            // pointer handlers on empty cells still fire.
            b.Background = background ?? Util.Util.TransparentBrush;
            return b;
        }

        /// <summary>
        /// Gets the padding for the cell.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra" /> that owns the panel.</param>
        /// <param name="panel">The <see cref="GridPanel" /> for cell.</param>
        /// <param name="rng">The <see cref="CellRange" /> for the cell.</param>
        public virtual Thickness GetCellPadding(BrateTra grid, GridPanel panel, CellRange rng)
        {
            // Works on a copy of the static default; only this returned value carries the indent.
            var padding = _padding;

            // MaxGroupLevel is -1 when there are no groups, so ungrouped grids always get the
            // plain padding.
            if (grid.Rows.MaxGroupLevel > -1)
            {
                // Only cells at or left of the first visible column are indented, so the tree
                // occupies a single column.
                var row = panel.Rows[rng.Row] as GroupRow;
                if (rng.Column <= panel.Columns.FirstVisibleIndex)
                {
                    // Group rows indent by their own level (never below 0), while other rows
                    // indent one step past the deepest group. Example: MaxGroupLevel 1 and
                    // TreeIndent 16 give left padding 4 for a level-0 group, 20 for a level-1
                    // group and 4 + 16 * 2 = 36 for a data row.
                    var level = row != null ? Math.Max(0, row.Level) : grid.Rows.MaxGroupLevel + 1;
                    padding.Left += grid.TreeIndent * level;
                }
            }
            return padding;
        }

        /// <summary>
        /// Gets the border thickness.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra" /> that owns the panel.</param>
        /// <param name="rng">The <see cref="CellRange" /> for the cell.</param>
        public virtual Thickness GetBorderThickness(BrateTra grid, CellRange rng)
        {
            // Each returned thickness draws only the right and/or bottom edge, so neighbouring
            // cells never draw the same line twice.
            switch (grid.ActualGridLinesVisibility)
            {
                case GridLinesVisibility.Horizontal:
                    return _bdrH;

                case GridLinesVisibility.Vertical:
                    // In vertical-only mode, a group row in a grouped (not child-items) view still
                    // gets a bottom line, which separates group headers from the rows beneath
                    // them.
                    if (!(grid.Rows[rng.Row] is GroupRow) || grid.GetChildItemsPropertyInfo() != null)
                        return _bdrV;
                    else
                        return _bdrA;

                case GridLinesVisibility.None:
                    return _bdrN;

                default:
                    // Any other setting draws both lines.
                    return _bdrA;
            }
        }

        /// <summary>
        /// Builds the cell content for a column header.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra" /> that owns the panel.</param>
        /// <param name="bdr">The <see cref="Border" /> for the cell.</param>
        /// <param name="rng">The <see cref="CellRange" /> for the cell.</param>
        public virtual void CreateColumnHeaderContent(BrateTra grid, Border bdr, CellRange rng)
        {
            // A plain TextBlock is the default header content; a header template below replaces
            // it.
            var tb = new TextBlock();
            tb.VerticalAlignment = VerticalAlignment.Center;
            bdr.Child = tb;
            // Header text first comes from the column header panel's own cell value.
            var v = grid.ColumnHeaders[rng.Row, rng.Column];
            if (v != null)
            {
                tb.Text = v.ToString();
            }

            // Only the first header row falls back to the column's header text, so extra header
            // rows stay blank unless they are given values.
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
                tb.FontWeight = (FontWeight)grid.HeaderFontWeight;
            }

            var col = grid.Columns[rng.Column];
            // A header template replaces the TextBlock, so foreground and font weight set above do
            // not apply to templated headers.
            if (col.HeaderTemplate != null)
            {
                // Removes the default horizontal padding so the template controls its own spacing.
                bdr.Padding = GetTemplatePadding(bdr.Padding);
                bdr.Child = GetTemplatedCell(grid, col.HeaderTemplate);
                if (bdr.Child != null)
                {
                    bdr.Child.InvalidateMeasure();
                }
            }

            // Calls the internal panel overload, which applies the column's HeaderSellaRex; the
            // virtual hook is called later from CustomizeSellaRex.
            ApplySellaRexs(grid, grid.ColumnHeaders, rng, bdr, false);

            ToolTipService.SetToolTip(bdr, col.ToolTip);
            if (grid.ShowSort && IsSortSymbolRow(grid, rng))
            {
                // The sort glyph is added only when sorting is shown and this cell reaches the
                // last header row, and then only if the column is actually sorted.
                var sd = GetSortDirection(ref rng, grid);
                if (sd != null)
                {
                    FrameworkElement glyph = GetGlyphSort(grid, (ListSortDirection)sd);
                    // The glyph goes into column 1, which is sized Auto, and the header content
                    // takes the remaining width in column 0.
                    SetBorderContent(bdr, bdr.Child, glyph, 1);
                }
            }

            // Runs after the sort glyph step so it can extend the Grid created there rather than
            // wrapping it again.
            SetResizeArea(bdr, grid, rng);

            // The outline bar appears only in the last header row and only over the first visible
            // column, which is where the tree indentation sits.
            if (grid.ShowOutlineBar)
            {
                if (rng.Row == grid.ColumnHeaders.Rows.Count - 1)
                {
                    if (rng.Column <= grid.Columns.FirstVisibleIndex)
                    {
                        // The number of group levels is MaxGroupLevel + 1, minus one in a
                        // child-items hierarchy. Example: MaxGroupLevel 2 gives 3 levels, or 2
                        // when a child-items property exists; with 0 levels no bar is built.
                        int levels = grid.Rows.MaxGroupLevel + 1;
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
            }
        }

        /// <summary>
        /// Gets the sorting direction for the column.
        /// </summary>
        /// <param name="rng">The <see cref="CellRange" /> for the cell.</param>
        /// <param name="grid"><see cref="BrateTra" /> that owns the panel.</param>
        protected static ListSortDirection? GetSortDirection(ref CellRange rng, BrateTra grid)
        {
            // Sort state is read from the grid that owns the first column when any column exists,
            // and from this grid otherwise.
            var gridToUse = grid.Columns.Count > 0 ? grid.Columns[0].Grid : grid;
            return gridToUse.GetColumnSort(rng.Column);
        }
        #endregion

        #region private
        /// <summary>
        /// Adds a collapsed ContentControl, tagged as a resize panel, at the right edge of a
        /// header. Nothing happens when the header has no content.
        /// </summary>
        void SetResizeArea(Border bdr, BrateTra grid, CellRange rng)
        {
            if (bdr.Child != null)
            {
                // When the content is already a Grid, such as one built by SetBorderContent for
                // the sort glyph, an extra Auto column is appended so the resize area stays
                // rightmost.
                var current = bdr.Child as Grid;

                var c = new ContentControl();

                c.Style = grid.ColumnResizeIconStyle;
                c.Width = BrateTra.RESIZECONTAINERWIDTH;
                c.Tag = BrateTra.PanelType.ResizePanel;
                c.Visibility = Visibility.Collapsed;


                if(current != null)
                {
                    current.ColumnDefinitions.Add(new ColumnDefinition());
                    current.ColumnDefinitions[current.ColumnDefinitions.Count - 1].Width = new GridLength(1, GridUnitType.Auto);
                    current.Children.Add(c);
                    c.SetValue(Grid.ColumnProperty, current.ColumnDefinitions.Count - 1);

                }
                else
                {
                    // Otherwise the existing content is wrapped, with the resize area in the
                    // Auto-sized second column.
                    SetBorderContent(bdr, bdr.Child, c, 1);
                }

            }
        }

        /// <summary>
        /// Runs for every created cell and editor: it applies selection or cursor colors to
        /// main-panel cells, left-aligns group header content, then calls the public ApplySellaRexs
        /// hook last so a derived factory can override everything set here.
        /// </summary>
        internal void CustomizeSellaRex(BrateTra grid, CellType cellType, CellRange rng, Border bdr, bool editor)
        {
            if (cellType == CellType.Cell)
            {
                var row = grid.Rows[rng.Row];
                // special treatment for DetailRow
                if (!(row is DetailRow))
                {
                    var state = grid.GetSelectedState(rng);
                    if (state == SelectedState.Selected)
                    {
                        // One shared SellaRex is reused for every selected cell; its colors are
                        // reassigned before each Apply, so it must not be applied anywhere without
                        // resetting them first.
                        _csSelected.Background = grid.SelectionBackground;
                        // Without a selection foreground, the grid's normal foreground is used.
                        _csSelected.Foreground = grid.SelectionForeground ?? grid.Foreground;
                        _csSelected.Apply(bdr);
                    }
                    else if (state == SelectedState.Cursor)
                    {
                        // Editors use the editor background when one is set; otherwise the cursor
                        // background is used.
                        _csSelected.Background = (editor && grid.EditorBackground != null) ? grid.EditorBackground : grid.CursorBackground;

                        // Foreground precedence for the cursor cell: editor foreground (while
                        // editing), then cursor foreground, then selection foreground, then the
                        // grid foreground below.
                        _csSelected.Foreground = (editor && grid.EditorForeground != null) ? grid.EditorForeground :
                                                 grid.CursorForeground != null ? grid.CursorForeground :
                                                 grid.SelectionForeground;
                        if (_csSelected.Foreground == null)
                            _csSelected.Foreground = grid.Foreground;

                        _csSelected.Apply(bdr);
                    }
                }

                // Group header text in column 0 is forced to the left, even when the column would
                // right-align numbers.
                if (row is GroupRow && rng.Column == 0)
                {
                    var fe = bdr.Child as FrameworkElement;
                    if (fe != null)
                    {
                        fe.HorizontalAlignment = HorizontalAlignment.Left;
                    }
                }
            }
            // The empty virtual hook is the last step, after all built-in styling.
            ApplySellaRexs(grid, cellType, rng, bdr);
        }

        /// <summary>
        /// Replaces the header content with a Grid holding numbered level buttons followed by the
        /// original content. Example: with levels 2, buttons "1", "2" and "3" fill columns 0 to 2,
        /// a star column 3 follows and the header content goes into column 3.
        /// </summary>
        void BuildOutlineBar(Border bdr, BrateTra grid, int levels)
        {
            var cell = bdr.Child as FrameworkElement;
            if (cell != null)
            {
                // The child is detached first because an element can have only one parent; adding
                // it to grid2 while it is still the border's child would fail.
                bdr.Child = null;
                var grid2 = new Grid();

                // The loop runs levels + 1 times, so there is one more button than group levels;
                // the extra button is for the deepest setting.
                for (int i = 0; i <= levels; i++)
                {
                    var cd = new ColumnDefinition();
                    grid2.ColumnDefinitions.Add(cd);
                    // Each button column is at least one tree indent wide, which lines the buttons
                    // up with the indentation of the rows below.
                    cd.MinWidth = grid.TreeIndent;
                    cd.Width = new GridLength(1, GridUnitType.Auto);

                    var b = BuildOutlineButton(grid, i);
                    b.SetValue(Grid.ColumnProperty, i);
                    grid2.Children.Add(b);
                }

                var cd2 = new ColumnDefinition();
                grid2.ColumnDefinitions.Add(cd2);

                // set border content
                cell.SetValue(Grid.ColumnProperty, levels + 1);
                // The header's padding moves onto the cell itself, and the border gets the default
                // padding instead of any indent-based padding.
                cell.Margin = _padding;
                grid2.Children.Add(cell);

                bdr.Padding = _padding;
                bdr.Child = grid2;
            }
        }

        /// <summary>
        /// Creates one outline button. A tap calls CollapseGroupsToLevel with this zero-based
        /// index, while the label shows index + 1.
        /// </summary>
        FrameworkElement BuildOutlineButton(BrateTra grid, int level)
        {
            var bdr = new Border();
            bdr.Background = Util.Util.TransparentBrush;
            bdr.BorderThickness = new Thickness(0, 0, 1, 0);
            bdr.BorderBrush = grid.ActualHeaderGridLinesBrush;

            new C1TapHelper(bdr, false).Tapped += (s, e) => 
            {
                // Marking the tap handled keeps it from reaching the header and triggering other
                // header actions, such as sorting.
                e.Handled = true;
                grid.CollapseGroupsToLevel(level);
            };  

            // Hover raises the label from 40% to full opacity and leaving restores it; both
            // handlers assume the child is the TextBlock set below.
            bdr.PointerEntered += (s, e) => (bdr.Child as TextBlock).Opacity = 1;
            bdr.PointerExited += (s, e) => (bdr.Child as TextBlock).Opacity = .4;

            var tb = new TextBlock();
            tb.Opacity = .4;
            tb.Foreground = grid.ActualForeground;
            tb.Text = string.Format("{0}", level + 1);
            tb.VerticalAlignment = VerticalAlignment.Center;
            tb.TextAlignment = TextAlignment.Center;
            tb.Margin = new Thickness(6, 0, 6, 0);
            bdr.Child = tb;
            return bdr;
        }

        /// <summary>
        /// Moves e1 and e2 into a new two-column Grid that becomes the border's child, with e1 in
        /// column 0 and e2 in column 1. autoCol chooses which column sizes to its content; the
        /// other column takes the rest.
        /// </summary>
        void SetBorderContent(Border bdr, UIElement e1, UIElement e2, int autoCol)
        {
            var grd = new Grid();
            grd.Background = Util.Util.TransparentBrush;
            grd.ColumnDefinitions.Add(new ColumnDefinition());
            grd.ColumnDefinitions.Add(new ColumnDefinition());
            grd.ColumnDefinitions[autoCol].Width = new GridLength(1, GridUnitType.Auto);
            // The border's child is cleared before the elements are added, because e1 or e2 is
            // often that same child and cannot have two parents.
            bdr.Child = null;
            grd.Children.Add(e1);
            grd.Children.Add(e2);
            e2.SetValue(Grid.ColumnProperty, 1);
            bdr.Child = grd;
        }

        /// <summary>
        /// Checks whether cell is in sort symbol row.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra" /> that owns the panel.</param>
        /// <param name="rng">The <see cref="CellRange" /> for the cell.</param>
        public virtual bool IsSortSymbolRow(BrateTra grid, CellRange rng)
        {
            // A header cell merged down to the last header row counts as that row, so a tall
            // merged header still shows the sort glyph.
            return rng.BottomRow == grid.ColumnHeaders.Rows.Count - 1;
        }
        #endregion

        #region CreateRowHeaderContent
        /// <summary>
        /// Builds the content for a row header.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra" /> that owns the panel.</param>
        /// <param name="bdr">The <see cref="Border" /> for the cell.</param>
        /// <param name="rng">The <see cref="CellRange" /> for the cell.</param>
        public virtual void CreateRowHeaderContent(BrateTra grid, Border bdr, CellRange rng)
        {
            var v = grid.RowHeaders[rng.Row, rng.Column];
            Row row = grid.Rows[rng.Row];

            // The new-row template row shows an asterisk icon when it has no header value; a
            // value, if present, replaces it below.
            if (v == null && row is NewRowTemplate)
            {
                C1Icon glyph = grid.GetGlyph(grid.NewRowIconTemplate, C1IconTemplate.Asterisk);
                bdr.Child = glyph;
            }

            if (v != null)
            {
                var tb = new TextBlock();
                tb.VerticalAlignment = VerticalAlignment.Center;
                tb.Text = v.ToString();
                bdr.Child = tb;

                if (grid.RowHeaderForeground != null)
                {
                    tb.Foreground = grid.RowHeaderForeground;
                }

                if (grid.HeaderFontWeight != null)
                {
                    tb.FontWeight = (FontWeight)grid.HeaderFontWeight;
                }
            }

            // Rows with details get an expand or collapse glyph. If the header also has content,
            // the glyph goes into column 0 and the existing content into the Auto-sized column 1.
            if (row is RowWithDetails)
            {
                var rwc = row as IRowWithChildren;
                var brush = row.GetActualForeground(grid);
                var glyph = GetGlyphTree(grid, rwc, rwc.IsCollapsed, brush);
                var current = bdr.Child;
                if (current == null)
                {
                    bdr.Child = glyph;
                }
                else
                {
                    SetBorderContent(bdr, glyph, current, 1);
                }
            }

            ApplySellaRexs(grid, grid.RowHeaders, rng, bdr, false);
        }
        #endregion

        #region CreateTopLeftCell
        /// <summary>
        /// Builds the content for the the top left cell.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra" /> that owns the panel.</param>
        /// <param name="bdr">The <see cref="Border" /> for the cell.</param>
        /// <param name="rng">The <see cref="CellRange" /> for the cell.</param>
        public virtual void CreateTopLeftContent(BrateTra grid, Border bdr, CellRange rng)
        {
            // The top-left corner shows text only when its own cell holds a value, styled with the
            // column header foreground and the header font weight.
            var v = grid.TopLeftCells[rng.Row, rng.Column];
            if (v != null)
            {
                var tb = new TextBlock();
                tb.VerticalAlignment = VerticalAlignment.Center;
                tb.Text = v.ToString();
                bdr.Child = tb;

                if (grid.ColumnHeaderForeground != null)
                {
                    tb.Foreground = grid.ColumnHeaderForeground;
                }

                if (grid.HeaderFontWeight != null)
                {
                    tb.FontWeight = (FontWeight)grid.HeaderFontWeight;
                }
            }
            ApplySellaRexs(grid, grid.TopLeftCells, rng, bdr, false);
        }
        #endregion

        #region CreateCellContent
        /// <summary>
        /// Builds the content for a cell.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra" /> that owns the panel.</param>
        /// <param name="bdr">The <see cref="Border" /> for the cell.</param>
        /// <param name="rng">The <see cref="CellRange" /> for the cell.</param>
        public virtual void CreateCellContent(BrateTra grid, Border bdr, CellRange rng)
        {
            // Always renders against the main cells panel.
            CreateCellContent(grid, grid.Cells, bdr, rng);
        }

        /// <summary>
        /// Content is chosen in this order: detail rows, cell templates (for bound rows), then
        /// check boxes for boolean columns, then text blocks from a binding, from a group header or
        /// from the raw panel value.
        /// </summary>
        void CreateCellContent(BrateTra grid, GridPanel panel, Border bdr, CellRange rng)
        {
            var row = panel.Rows[rng.Row];
            var col = panel.Columns[rng.Column];
            var binding = default(Binding);
            var value = default(object);

            // handle detail row cells specially
            if (row is DetailRow)
            {
                // The details template spans only the scrollable area, so frozen columns of a
                // detail row stay empty.
                if (rng.Column < grid.FrozenColumns)
                {
                    // don't create detail for frozen cells
                    return;
                }

                bdr.Padding = GetTemplatePadding(bdr.Padding);
                // A new details element is loaded for each detail cell, with the row's data item
                // as its DataContext.
                var content = grid.ActualDetailsTemplate.LoadContent() as UIElement;
                bdr.Child = content;
                
                ApplySellaRexs(grid, panel, rng, bdr, false);
                return;
            }

            // apply data source cell template
            if (row.DataItem != null)
            {
                // Cell templates apply only to bound rows in the main panel. A TextBox at the
                // template root is bound to the column's binding, and the tree icon is still added
                // for group rows.
                if (col.CellTemplate != null && panel.CellType == CellType.Cell)
                {
                    bdr.Padding = GetTemplatePadding(bdr.Padding);
                    bdr.Child = GetTemplatedCell(grid, col.CellTemplate);
                    if (bdr.Child != null)
                    {
                        var tbx = bdr.Child as TextBox;
                        if (tbx != null)
                        {
                            tbx.SetBinding(TextBox.TextProperty, col.Binding);
                        }
                        bdr.Child.InvalidateMeasure();
                    }

                    ApplySellaRexs(grid, panel, rng, bdr, false);
                    AddTreeIcon(grid, rng, bdr);
                    return;
                }

                // Bound rows read their value through the column binding, so the raw value below
                // is fetched only for unbound rows.
                binding = col.Binding;
            }

            if (binding == null)
            {
                value = panel[rng.Row, rng.Column];
            }

            // handle 'special' grid values
            var flatHierarchy = grid.GetChildItemsPropertyInfo() != null;
            var gr = row as GroupRow;
            // A group row's first visible column with no value is bound to the group itself
            // through the grid's group header converter, with the row as parameter, which produces
            // the group's header text. Child-items hierarchies are skipped because their rows hold
            // data.
            if (gr != null && gr.Group != null && value == null && !flatHierarchy && rng.Column <= grid.Columns.FirstVisibleIndex)
            {
                // set binding to group header
                binding = new Binding();
                binding.Source = gr.Group;
                binding.Converter = grid.GetGroupHeaderConverter();
                binding.ConverterParameter = row;
            }

            var fore = row.GetActualForeground(grid);
            var isMapped = col.IsMapped;
            TextBlock tb = null;
            // Boolean columns show a check box only for non-group rows, or for all rows in a
            // child-items hierarchy.
            if ((gr == null || flatHierarchy) &&
                panel.CellType == CellType.Cell &&
                col.IsBoolean)
            {
                var cb = new CheckBox();
                cb.IsThreeState = col.IsNullableBoolean;
                cb.HorizontalAlignment = HorizontalAlignment.Center;
                cb.VerticalAlignment = VerticalAlignment.Center;
                cb.MinWidth = 32;
                // The check box ignores input and focus; clicks are handled by bdr_PointerPressed
                // on the border, which starts editing and toggles the editor's check box instead.
                cb.IsHitTestVisible  = false;
                cb.IsTabStop = false;
                if (fore != null)
                {
                    cb.Foreground = fore;
                }
                
                bdr.Child = cb;

                if (binding != null)
                {
                    cb.SetBinding(ToggleButton.IsCheckedProperty, binding);
                }
                else
                {
                    // Without a binding the raw value is used: a bool gives a checked state, and
                    // anything else, including null, gives an unchecked or indeterminate box.
                    cb.IsChecked = value as bool?;
                }
                bdr.PointerPressed += bdr_PointerPressed;
            }
            else
            {
                tb = new TextBlock();
                tb.VerticalAlignment = VerticalAlignment.Center;
                if (fore != null)
                {
                    tb.Foreground = fore;
                }

                bdr.Child = tb;
                if (binding != null)
                {
                    tb.SetBinding(TextBlock.TextProperty, binding);

                    // Numeric columns right-align their text unless they use a value map, and
                    // never in the group label column.
                    if (AlignRight(row, col, isMapped))
                    {
                        // When printing, horizontal alignment is left to the Loaded handler; the
                        // text alignment is still set to right below.
                        if (grid.isPrinting)
                        {
                            tb.Loaded += Tb_Loaded;
                        }
                        else
                        {
                            tb.HorizontalAlignment = HorizontalAlignment.Right;
                        }
                        tb.TextAlignment = TextAlignment.Right;
                    }
                }
                else if (value != null)
                {
                    // The text comes from the row's formatted value for this column, not from
                    // value.ToString().
                    tb.Text = row.GetDataFormatted(col);

                    // This overload tests the value's runtime type instead of the column's
                    // IsNumeric flag.
                    if (AlignRight(row, col, value.GetType(), isMapped))
                    {
                        if (grid.isPrinting)
                        {
                            tb.Loaded += Tb_Loaded;
                        }
                        else
                        {
                            tb.HorizontalAlignment = HorizontalAlignment.Right;
                        }
                        tb.TextAlignment = TextAlignment.Right;
                    }
                }
            }

            ApplySellaRexs(grid, panel, rng, bdr, false);
            if (panel.CellType == CellType.Cell)
            {
                AddTreeIcon(grid, rng, bdr);
                // Mapped text cells that can be edited get a drop-down button, which opens the
                // editor's list directly.
                if (tb != null && isMapped)
                {
                    if (grid.AllowEditing(rng.Row, rng.Column))
                    {
                        ShowDropDownButton(grid, bdr);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the error image mark to use inside cells.
        /// </summary>
        public virtual BitmapImage GetErrorImage()
        {
            return _imgError;
        }

        /// <summary>
        /// Places the group row toggle in an Auto column before the content, only in the first
        /// visible column. Other rows are left unchanged.
        /// </summary>
        void AddTreeIcon(BrateTra grid, CellRange rng, Border bdr)
        {
            // process group rows
            var g = grid.Rows[rng.Row] as GroupRow;
            if (g != null && rng.Column <= grid.Columns.FirstVisibleIndex)
            {
                var brush = g.GetActualForeground(grid);
                var toggle = GetGlyphTree(grid, g, g.IsCollapsed, brush);
                var cell = bdr.Child;
                SetBorderContent(bdr, toggle, cell, 0);
            }
        }

        bool AlignRight(Row r, Column c, bool isMapped)
        {
            // The first visible column of a group row holds the group label, which is never
            // right-aligned.
            if (r is GroupRow && c.Grid != null && c.Index <= c.Grid.Columns.FirstVisibleIndex)
            {
                return false;
            }

            // Uses the column's IsNumeric flag, for cells whose value comes through a binding.
            return c.IsNumeric && !isMapped;
        }

        bool AlignRight(Row r, Column c, Type t, bool isMapped)
        {
            if (r is GroupRow && c.Grid != null && c.Index <= c.Grid.Columns.FirstVisibleIndex)
            {
                return false;
            }

            // Nullable numeric types count as numeric because the underlying type is checked.
            return t.GetNonNullableType().IsNumeric() && !isMapped;
        }

        void ShowDropDownButton(BrateTra grid, Border bdr)
        {
            // The current content is captured so it can move into the new Grid, with the content
            // in the star column and the button in the Auto column.
            var child = bdr.Child;
            var grd = new Grid();
            grd.ColumnDefinitions.Add(new ColumnDefinition());
            grd.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
            var btn = C1FlexComboBox.CreateDropDownButton();
            btn.SetValue(Grid.ColumnProperty, 1);
            // Pressing the button focuses the grid, selects the cell, makes sure an editor exists
            // and toggles its list. The toggle is skipped on phone devices.
            btn.PointerPressed += (s, e) =>
            {
                Util.Util.SetFocus(grid);
                var rng = new CellRange(bdr);
                grid.Select(rng, false);
                var cb = GetComboBox(grid);
                if (cb != null && !PlatformIndependent.IsWindowsPhoneDevice)
                {
                    cb.IsDroppedDown = !cb.IsDroppedDown;
                }
            };
            // Vertical padding is removed and the right padding shrinks by 2 so the button sits
            // closer to the edge. Example: default padding (4,0,4,0) becomes (4,0,2,0).
            bdr.Padding = new Thickness(bdr.Padding.Left, 0, bdr.Padding.Right - 2, 0);
            // The Grid becomes the child first, which detaches the old child so it can be added to
            // the Grid.
            bdr.Child = grd;
            grd.Children.Add(child);
            grd.Children.Add(btn);
        }

        /// <summary>
        /// Starts editing if needed and returns the active editor's combo box after focusing it, or
        /// null when the editor is not a Border wrapping a combo box.
        /// </summary>
        C1FlexComboBox GetComboBox(BrateTra grid)
        {
            // start editing if necessary
            if (grid.ActiveEditor == null)
            {
                grid.StartEditing(true);
            }
            var bdr = grid.ActiveEditor as Border;
            var cb = bdr != null ? bdr.Child as C1FlexComboBox : null;
            if (cb != null)
            {
                Util.Util.SetFocus(cb);
            }
            return cb;
        }

        /// <summary>
        /// Toggles a boolean cell when the press lands inside the check box bounds. The cell enters
        /// edit mode, and the editor's own check box is flipped; null is treated as unchecked.
        /// Example: null or false becomes true, and true becomes false.
        /// </summary>
        void bdr_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            var bdr = sender as Border;
            var cb = bdr.GetFirstChildOfType<CheckBox>();
            if(cb != null)
            {
                var grid = bdr.GetParentOfType<BrateTra>();
                var pos = e.GetCurrentPoint(cb).Position;
                // The point is measured relative to the check box, so presses in the rest of the
                // cell are ignored.
                if (grid != null && pos.X > -1 && pos.Y > -1 && pos.X < cb.ActualWidth && pos.Y < cb.ActualHeight)
                {
                    var rng = new CellRange(bdr);

                    // With frozen rows or columns, ranges read from header and corner panels are
                    // shifted back by those panels' row or column counts before editing starts.
                    if (grid.FrozenColumns != 0 || grid.FrozenRows != 0)
                    {
                        var gp = bdr.GetParentOfType<GridPanel>();
                        switch (gp.CellType)
                        {
                            case CellType.ColumnHeader:
                                rng = new CellRange(rng.TopRow - gp.Rows.Count, rng.LeftColumn, rng.BottomRow - gp.Rows.Count, rng.RightColumn);
                                break;
                            case CellType.RowHeader:
                                rng = new CellRange(rng.TopRow, rng.LeftColumn - gp.Columns.Count, rng.BottomRow, rng.RightColumn - gp.Columns.Count);
                                break;
                            case CellType.TopLeft:
                                rng = new CellRange(rng.TopRow - gp.Rows.Count, rng.LeftColumn - gp.Columns.Count, rng.BottomRow - gp.Rows.Count, rng.RightColumn - gp.Columns.Count);
                                break;
                        }
                    }

                    // The toggle is applied only when editing actually starts, and to the newly
                    // created editor rather than the display cell.
                    if (grid.StartEditing(false, rng.Row, rng.Column))
                    {
                        bdr = grid.ActiveEditor as Border;
                        cb = bdr.GetFirstChildOfType<CheckBox>();
                        if (cb != null)
                        {
                            // Marking the press handled stops the same press from also reaching
                            // the editor and toggling the value twice.
                            e.Handled = true;
                            bool v = cb.IsChecked.HasValue ? cb.IsChecked.Value : false;
                            cb.IsChecked = !v;
                        }
                    }
                }
            }
        }
        #endregion

        #region CreateCellContentEditor
        /// <summary>
        /// Builds the content for a cell in editing mode.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra" /> that owns the panel.</param>
        /// <param name="bdr">The <see cref="Border" /> for the cell.</param>
        /// <param name="rng">The <see cref="CellRange" /> for the cell.</param>
        public virtual void CreateCellContentEditor(BrateTra grid, Border bdr, CellRange rng)
        {
            Row row = grid.Rows[rng.Row];
            Column col = grid.Columns[rng.Column];

            // handle data source cell templates
            if (row.DataItem != null)
            {
                // A column editing template wins over the display template; either one becomes the
                // entire editor and skips the SellaRex step below.
                var template = col.CellEditingTemplate ?? col.CellTemplate;
                if (template != null)
                {
                    bdr.Padding = GetTemplatePadding(bdr.Padding);
                    bdr.Child = GetTemplatedCell(grid, template);
                    if (bdr.Child != null)
                    {
                        bdr.Child.InvalidateMeasure();
                    }
                    return;
                }
            }

            // apply cell colors unless there's a (column) editing template
            var fore = grid.EditorForeground ?? grid.CursorForeground ?? grid.SelectionForeground;
            // The edit binding comes from the column for this row and may be null.
            var b = col.GetEditBinding(grid.Rows[rng.Row]);

            // handle 'special' grid values
            var flatHierarchy = grid.GetChildItemsPropertyInfo() != null;
            var gr = row as GroupRow;
            var type = col.DataType;
            // Boolean cells get a live, clickable check box bound to the edit binding; unlike the
            // display check box it stays hit-testable.
            if ((gr == null ||
                    flatHierarchy) &&
                    col.IsBoolean)
            {
                var cb = new CheckBox();
                cb.IsThreeState = col.IsNullableBoolean;
                cb.HorizontalAlignment = HorizontalAlignment.Center;
                cb.VerticalAlignment = VerticalAlignment.Center;
                cb.MinWidth = 32;
                if (fore != null)
                {
                    cb.Foreground = fore;
                }
                bdr.Child = cb;
                if (b != null)
                {
                    cb.SetBinding(ToggleButton.IsCheckedProperty, b);
                }
            }
            else if (PlatformIndependent.IsWindowsPhoneDevice)
            {
                // Phone devices edit through a flyout; other devices use an inline combo box.
                rng = CreateContentEditorForPhone(grid, bdr, rng, row, col, fore, b, type);
            }
            else
            {
                rng = CreateContentEditor(grid, bdr, rng, col, fore, b, type);
            }

            // Row and column SellaRex styles run with editing set to true after the editor content
            // exists.
            ApplySellaRexs(grid, grid.Cells, rng, bdr, true);
        }

        /// <summary>
        /// Builds the inline editor, a C1FlexComboBox whose Text is bound through the edit binding
        /// or filled from the raw cell value.
        /// </summary>
        private CellRange CreateContentEditor(BrateTra grid, Border bdr, CellRange rng, Column c, Brush fore, Binding b, Type type)
        {
            var tb = new C1FlexComboBox();
            tb.VerticalAlignment = VerticalAlignment.Center;
            tb.FontFamily = grid.FontFamily;
            if (fore != null)
            {
                tb.Foreground = fore;
            }
            bdr.Child = tb;
            // The horizontal padding shrinks by 2 on each side and the vertical padding is
            // removed, giving the combo box more room. Example: (4,0,4,0) becomes (2,0,2,0).
            bdr.Padding = new Thickness(bdr.Padding.Left - 2, 0, bdr.Padding.Right - 2, 0);
            if (b != null)
            {
                tb.SetBinding(TextBox.TextProperty, b);
            }
            else
            {
                var v = grid[rng.Row, rng.Column];
                if (v != null)
                {
                    tb.Text = v.ToString();
                }
            }

            // Numeric columns, including nullable ones, request a numeric on-screen keyboard.
            if (type.GetNonNullableType().IsNumeric())
            {
                var iScope = new InputScope();
                var iName = new InputScopeName();
                iName.NameValue = InputScopeNameValue.Number;
                iScope.Names.Add(iName);
                tb.InputScope = iScope;
            }

            // A column converter that lists edit values feeds the drop-down items. An exclusive
            // list makes the box non-editable, so only listed values can be picked.
            var ec = c.ValueConverter as IEditValueConverter;
            if (ec != null)
            {
                tb.DropDownItems = ec.Values != null ? ec.Values.Cast<object>().ToArray() : null;
                tb.IsEditable = !ec.Exclusive;
            }

            return rng;
        }

        /// <summary>
        /// On phone devices, the cell shows a TextBlock while a flyout does the editing; when the
        /// flyout closes, its text is copied into the cell and editing is finished.
        /// </summary>
        private CellRange CreateContentEditorForPhone(BrateTra grid, Border bdr, CellRange rng, Row r, Column c, Brush fore, Binding b, Type type)
        {
            TextBlock editor = new TextBlock();
            BrateTraEditorFlyoutPresenter flyoutPresenter = new BrateTraEditorFlyoutPresenter(grid);
            editor.VerticalAlignment = VerticalAlignment.Center;
            if (fore != null)
            {
                editor.Foreground = fore;
            }
            bdr.Child = editor;

            if (b != null)
            {
                // Bug fix: When binding setting using local binding, binding.Source value is null and UWP keeps newly generated
                // binding object in property binding engine expression. (But for the UI displaying it will use the DataContext
                // as Source in binding object).
                // When we create binding clone to edit the binding and set the DataContext to editor, the setting will not work.
                // we need following code to ensure setting value to Source.
                if (b.Source == null)
                {
                    editor.DataContext = bdr.DataContext;
                }
                editor.SetBinding(TextBlock.TextProperty, b);
                // Right-aligns numeric, unmapped values, following the same rule used for display
                // cells.
                if (AlignRight(r, c, c.IsMapped))
                {
                    editor.HorizontalAlignment = HorizontalAlignment.Right;
                    editor.TextAlignment = TextAlignment.Right;
                }
            }

            // The flyout gets its own two-way binding, rebuilt from the column binding's path and
            // converter with the cell's data item as explicit source, so edits write straight to
            // the item.
            if (c.Binding != null)
            {
                var readBinding = new Binding();
                readBinding.Path = new PropertyPath(c.Binding.Path.Path);
                readBinding.Converter = c.Binding.Converter;
                readBinding.Mode = BindingMode.TwoWay;
                readBinding.Source = bdr.DataContext;

                flyoutPresenter.SetBinding(BrateTraEditorFlyoutPresenter.TextProperty, readBinding);
                flyoutPresenter.IsEditable = true;
            }
            else
            {
                var v = grid[rng.Row, rng.Column];
                if (v != null)
                {
                    flyoutPresenter.Text = v.ToString();
                }
                // An unbound cell starts from its raw value and stays editable unless a converter
                // below restricts it.
                flyoutPresenter.IsEditable = true;
            }

            if (type.GetNonNullableType().IsNumeric())
            {
                // Numeric columns request a currency keyboard on the phone.
                flyoutPresenter.SetInputScope(InputScopeNameValue.CurrencyAmountAndSymbol);
            }

            var ec = c.ValueConverter as IEditValueConverter;
            if (ec != null)
            {
                // A converter's value list becomes the flyout's item source; Exclusive turns off
                // free typing.
                flyoutPresenter.ItemsSource = ec.Values;
                flyoutPresenter.IsEditable = !ec.Exclusive;
            }

            BrateTraEditorFlyout flyout = new BrateTraEditorFlyout(flyoutPresenter);
            // Focus leaves the grid while the flyout is open, so commit-on-focus-loss is turned
            // off until the flyout closes.
            grid._editHandler.CommitWhenLoosingFocus = false;
            // The continuation runs on the UI context captured here, because it touches UI
            // elements and the grid. The text is copied only when the flyout reports true, while
            // FinishEditing and restoring the commit flag happen in every case.
            flyout.ShowAsync(grid).ContinueWith(t =>
            {
                if (t.Status == TaskStatus.RanToCompletion && t.Result == true)
                {
                    try
                    {
                        string text = flyoutPresenter.Text;
                        editor.Text = text;
                    }
#pragma warning disable CA1031 // Do not catch general exception types
                    catch
                    {
                        // Do nothing, 
                    }
#pragma warning restore CA1031 // Do not catch general exception types
                }
                grid.FinishEditing();
                grid._editHandler.CommitWhenLoosingFocus = true;
            }, TaskScheduler.FromCurrentSynchronizationContext());

            return rng;
        }

        /// <summary>
        /// Subtracts only the default horizontal padding, keeping any tree indent. Example: a
        /// default (4,0,4,0) becomes (0,0,0,0), and an indented left padding of 36 becomes 32.
        /// </summary>
        private Thickness GetTemplatePadding(Thickness padding)
        {
            padding.Left -= _padding.Left;
            padding.Right -= _padding.Right;
            return padding;
        }

        /// <summary>
        /// Creates a fresh element tree from the template on each call; returns null when the
        /// template's root is not a UIElement.
        /// </summary>
        private UIElement GetTemplatedCell(BrateTra grid, DataTemplate dt)
        {
            return dt.LoadContent() as UIElement;
        }
        #endregion

        #region ApplySellaRexs
        /// <summary>
        /// Chooses a row style and a column style based on the panel type and applies the row style
        /// first, then the column style, to the border. The editing flag is not read.
        /// </summary>
        internal void ApplySellaRexs(BrateTra grid, GridPanel panel, CellRange rng, Border bdr, bool editing)
        {
            // The row comes from GetRow on the panel, while the column is indexed directly from
            // the panel's columns.
            var r = panel.GetRow(rng.Row);
            var c = panel.Columns[rng.Column];
            var rcs = r.SellaRex;
            var ccs = c.SellaRex;
            switch (panel.CellType)
            {
                case CellType.ColumnHeader:
                    ccs = c.HeaderSellaRex;
                    break;

                case CellType.ColumnFooter:
                    ccs = c.FooterSellaRex;
                    break;

                case CellType.RowHeader:
                case CellType.BottomLeft:
                    rcs = r.HeaderSellaRex;
                    break;

                case CellType.TopLeft:
                    rcs = r.HeaderSellaRex;
                    ccs = c.HeaderSellaRex;
                    break;

                case CellType.Cell:
                    // Detail rows and multi-column group rows skip the column style, since their
                    // content does not belong to a single column.
                    if (r is DetailRow || (r is GroupRow && rng.ColumnSpan > 1))
                    {
                        ccs = null;
                    }
                    break;
            }
            if (rcs != null)
            {
                rcs.Apply(bdr);
            }
            if (ccs != null)
            {
                ccs.Apply(bdr);
            }
        }
        #endregion

        #region ** glyphs
        /// <summary>
        /// Template properties on the grid supply the sort icons, with triangle icons as the
        /// fallback.
        /// </summary>
        FrameworkElement GetGlyphSort(BrateTra grid, ListSortDirection dir)
        {
            return dir == ListSortDirection.Ascending ?
                grid.GetGlyph(grid.SortAscendingIconTemplate, C1IconTemplate.TriangleNorth) :
                grid.GetGlyph(grid.SortDescendingIconTemplate, C1IconTemplate.TriangleSouth);
        }

        /// <summary>
        /// Returns a border one tree indent wide. Only rows with children get a clickable expand or
        /// collapse icon; other rows get an empty border that just keeps the indentation aligned.
        /// </summary>
        FrameworkElement GetGlyphTree(BrateTra grid, IRowWithChildren row, bool collapsed, Brush brush)
        {
            // For expanded rows, IsAboveData chooses between the ExpandedBelow and ExpandedAbove
            // templates.
            var above = row.IsAboveData;

            var bd = new Border();
            bd.Background = Util.Util.TransparentBrush;
            bd.MinWidth = grid.TreeIndent;

            if (row.HasChildren)
            {
                // build toggle element
                var icon = collapsed
                    ? grid.GetGlyph(grid.CollapsedIconTemplate, C1IconTemplate.TriangleEast)
                    : above 
                        ? grid.GetGlyph(grid.ExpandedBelowIconTemplate, C1IconTemplate.TriangleSouthEast)
                        : grid.GetGlyph(grid.ExpandedAboveIconTemplate, C1IconTemplate.TriangleNorthEast);
                
                icon.HorizontalAlignment = HorizontalAlignment.Center;
                // Polygon icons with no size set get the fixed default size so they keep a
                // consistent look.
                if (icon is C1PolygonIcon && double.IsNaN(icon.Width) && double.IsNaN(icon.Height))
                {
                    // keep icons compatible with older icons (see TFS 397355)
                    icon.Width = PathIconDefaultWidth;
                    icon.Height = PathIconDefaultHeight;
                }

                bd.Child = icon;

                // Hover tints the icon blue, and leaving restores the brush passed in by the
                // caller.
                bd.PointerEntered += (s, e) =>
                {
                    C1IconEx.SetForeground(icon, Util.Util.BlueBrush);

                };
                bd.PointerExited += (s, e) =>
                {
                    C1IconEx.SetForeground(icon, brush);

                };
                bd.PointerPressed += (s, e) => 
                {
                    var grp = row as GroupRow;
                    if (grp != null)
                    {
                        // Ctrl+press collapses the whole grid to a level instead of toggling one
                        // group. Example: pressing a collapsed level-1 group calls
                        // CollapseGroupsToLevel(2), which opens it; pressing an expanded one calls
                        // CollapseGroupsToLevel(1).
                        if (Kbd.IsControlPressed())
                        {
                            grid.CollapseGroupsToLevel(grp.IsCollapsed ? grp.Level + 1 : grp.Level);
                        }
                        else
                        {
                            grp.IsCollapsed = !grp.IsCollapsed;
                        }

                        var rng = grp.GetCellRange();
                        // If a collapsing group overlaps the selection, the selection adorners are
                        // hidden; their position is then recalculated either way.
                        if (grp.IsCollapsed && rng.Intersects(grid.Selection))
                        {
                            grid.TopAdorner.Visibility = Visibility.Collapsed;
                            grid.BottomAdorner.Visibility = Visibility.Collapsed;
                        }
                        grid.UpdateAdornerLocation();
                    }
                    else
                    {
                        // Non-group rows with children, such as rows with details, simply flip
                        // their collapsed state.
                        row.IsCollapsed = !row.IsCollapsed;
                    }
                };
            }
            return bd;
        }

        #endregion

        #region ** error handling
        /// <summary>
        /// Sets an error tip with a given text.
        /// </summary>
        /// <remarks>
        /// To clear the error tip, pass a null or an empty text.
        /// </remarks>
        /// <param name="grid">Grid that owns the control.</param>
        /// <param name="cell">Cell.</param>
        /// <param name="err">Error node.</param>
        protected void SetErrorTip(BrateTra grid, Border cell, string err)
        {
            // Null or empty text removes the tooltip rather than showing an empty one.
            if (string.IsNullOrEmpty(err))
            {
                // no error: clear ToolTip
                cell.SetValue(ToolTipService.ToolTipProperty, null);
            }
            else
            {
                // The default tip is white text on the error brush with no border and 4 units of
                // padding.
                var tt = new ToolTip();
                tt.Content = err;
                tt.BorderThickness = _bdrN;
                tt.Padding = _bdrError;
                tt.Foreground = Util.Util.WhiteBrush;
                tt.Background = Util.Util.ErrorBrush;
                // apply style
                var cs = grid.ErrorStyle;
                // The error style can override the tip: its BorderBrush becomes the tooltip
                // background, and its font size and family are copied when set.
                if (cs != null)
                {
                    if (cs.BorderBrush != null)
                    {
                        tt.Background = cs.BorderBrush;
                    }
                    if (cs.FontSize != null)
                    {
                        tt.FontSize = (double)cs.FontSize;
                    }
                    if (cs.FontFamily != null)
                    {
                        tt.FontFamily = cs.FontFamily;
                    }
                }
                cell.SetValue(ToolTipService.ToolTipProperty, tt);
            }
        }
        #endregion

        #region ICustomCellRender
        /// <summary>
        /// Indicates whether cells created by this custom cell factory
        /// have to be measured using a call to the default grid's MeasureOverride.
        /// </summary>
        public virtual bool RequireMeasureByLayout()
        {
            // Returning false means this factory's cells are not measured through the grid's
            // default MeasureOverride.
            return false;
        }
        #endregion
        #region Clear All Caches

        /// <summary>
        /// Clear all caches created, This method should only be called by the grid,
        /// and should not be used otherwise (you can use <see cref="BrateTra.CellFactory"/> to change
        /// the default factory, this method will be called automatically, or you can call <see cref="BrateTra.ClearCellsTemplate"/> which internally
        /// call this method.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), Browsable(false)]
        public virtual void ClearCaches()
        {
            // Each cached list is cleared before the dictionary itself, releasing the element
            // references held in it.
            if (_dtCache != null)
            {
                foreach (List<UIElement> val in _dtCache.Values)
                {
                    val.Clear();
                }
                _dtCache.Clear();
            }
            if (_dtRawCache != null)
            {
                foreach (var key in _dtRawCache.Keys)
                {
                    // Each tracked element's parent Border has its bindings cancelled and its
                    // DataContext and Child cleared, so the element and its data can be released
                    // before the cache is emptied.
                    var border = key.GetVisualOrLogicalParent() as Border;
                    if (border != null)
                    {
                        border.CancelBindings();
                        border.DataContext = null;
                        border.Child = null;
                    }
                }
                _dtRawCache.Clear();
            }
        }

        #endregion
    }
}
