using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.ComponentModel;

namespace C1.WPF.FlexGrid
{
    /// <summary>
    /// <see cref="T:C1.WPF.FlexGrid.CellFactory"/> class creates visual elements to apply BrateTra cells.
    /// </summary>
    public class CellFactory : ICellFactory
    {
        static Thickness _padding = new Thickness(4, 0, 4, 0);
        static Thickness _bdrError = new Thickness(4);
        static Thickness _bdrFixed = new Thickness(0, 0, 1, 1);
        static Thickness _bdrV = new Thickness(0, 0, 1, 0);
        static Thickness _bdrH = new Thickness(0, 0, 0, 1);
        static Thickness _bdrA = new Thickness(0, 0, 1, 1);
        static Thickness _bdrN = C1.Util.Util.ThicknessEmpty;
        static Brush _brBlack = new SolidColorBrush(Colors.Black);
        static Brush _brWhite = new SolidColorBrush(Colors.White);
        static Brush _brError = new SolidColorBrush(Color.FromArgb(255, 220, 0, 12));
        static Brush _brBlue = new SolidColorBrush(Color.FromArgb(255, 100, 150, 200));
        static Brush _brOpaque = new SolidColorBrush(Color.FromArgb(128, 0, 0, 0));
        static Brush _brTransparent = new SolidColorBrush(Colors.Transparent);
        static BitmapImage _imgError = null;
        static SellaRex _csSelected = new SellaRex();

        private Dictionary<DataTemplate, List<UIElement>> _dtCache                  // <<B182>> cache templates to improve performance.
            = new Dictionary<DataTemplate, List<UIElement>>();
        private Dictionary<UIElement, bool> _dtRawCache                             // <<B182>> allow control to clean up.
            = new Dictionary<UIElement, bool>();
        private BrateTra _cacheOwner;

        /// <summary>
        /// Creates a cell for BrateTra. If it is a cell, CreateCell creates <see cref="T:System.Windows.Control.TextBlock"/> with <see cref="T:System.Windows.Controls.Border"/> on top of each other.
        /// </summary>
        /// <param name="grid">BrateTra creating a cell.</param>
        /// <param name="cellType">CellType to create.</param>
        /// <param name="rng">CellRange used in the space for which the cell is created.</param>
        /// <returns>Border as a cell.</returns>
        public virtual FrameworkElement CreateCell(BrateTra grid, CellType cellType, CellRange rng)
        {
            var bdr = CreateCellBorder(grid, cellType, rng);
            if (!rng.IsValid)
                return bdr;

            switch (cellType)
            {
                case CellType.Cell:
                    CreateCellContent(grid, bdr, rng);
                    break;
                case CellType.ColumnHeader:
                    CreateColumnHeaderContent(grid, bdr, rng);
                    break;
                case CellType.ColumnFooter:
                    CreateColumnFooterContent(grid, bdr, rng);
                    break;
                case CellType.RowHeader:
                    CreateRowHeaderContent(grid, bdr, rng);
                    break;
                case CellType.TopLeft:
                    CreateTopLeftContent(grid, bdr, rng);
                    break;
                case CellType.BottomLeft:           // <<B48>> 
                    CreateBottomLeftContent(grid, bdr, rng);
                    break;
            }

            CustomizeSellaRex(grid, cellType, rng, bdr, false);

            return bdr;
        }

        /// <summary>
        /// Creates a cell for BrateTra editing. If it is a cell, CreateCell creates <see cref="T:System.Windows.Control.TextBlock"/> with <see cref="T:System.Windows.Controls.Border"/> on top of each other.
        /// </summary>
        /// <param name="grid">BrateTra creating a cell.</param>
        /// <param name="cellType">CellType to create.</param>
        /// <param name="rng">CellRange used in the space for which the cell is created.</param>
        /// <returns>Border as a cell.</returns>
        public virtual FrameworkElement CreateCellEditor(BrateTra grid, CellType cellType, CellRange rng)
        {
            var bdr = CreateCellBorder(grid, cellType, rng);

            if (grid.EditorBackground != null)
                bdr.Background = grid.EditorBackground;

            if (!grid.IsRangeValid(rng))
                return bdr;

            var cells = grid.Cells;

            CreateCellContentEditor(grid, bdr, rng);

            CustomizeSellaRex(grid, cellType, rng, bdr, true);

            // editing content of a group row will show the tree.
            var gr = grid.Rows[rng.Row] as GroupRow;
            // Only the first visible column, or columns left of it, shows the tree glyph. This
            // matches AddTreeIcon so the editor and the display cell line up.
            if (gr != null && rng.Column <= grid.Columns.FirstVisibleIndex)
            {
                var fg = GetForegroundBrush(grid, gr, rng, grid.GroupRowForeground);
                var glyph = this.GetGlyphTree(gr, gr.IsCollapsed, fg);
                var cntBorder = bdr.Child;
                // Column 0 holds the glyph and is auto-sized. Column 1 holds the content and takes
                // the remaining star width.
                var autoCol = 0;        // <B116> correct auto column for tree glyph.
                this.SetBorderContent(bdr, glyph, cntBorder, autoCol);     
            }

            return bdr;
        }

        /// <summary>
        /// Applies a SellaRex to the cell. This method also can be used to modify a style that BrateTra owner specifies.
        /// </summary>
        /// <param name="grid">BrateTra creating a cell.</param>
        /// <param name="cellType">CellType to create.</param>
        /// <param name="rng">CellRange used in the space for which the cell is created.</param>
        /// <param name="bdr">Border to change its style.</param>
        /// <<B52>> replaced FrameworkElement by Border for target
        /// <<B52>> changed to virtual to avoid duplicities
        public virtual void ApplySellaRexs(BrateTra grid, CellType cellType, CellRange rng, Border bdr)
        {
        }

        /// <summary>
        /// Disposes resources allocated by CreateCell or CreateCellEditor.
        /// </summary>
        /// <param name="grid">BrateTra creating a cell.</param>
        /// <param name="cellType">CellType for the cell.</param>
        /// <param name="cell">The cell.</param>
        // can do some clean-up work here.
        public virtual void DisposeCell(BrateTra grid, CellType cellType, FrameworkElement cell)
        {
            Border bdr = cell as Border;
            if (bdr != null)
            {
                // clear binding on the content
                UIElement child = bdr.Child;
                // Elements produced from a cached DataTemplate are left untouched. Their bindings
                // must survive, because the same instance is handed out again by GetTemplatedCell.
                if (child != null && !_dtRawCache.ContainsKey(child))    // <B182>> do not clean up raw element.
                {
                    var t = child as TextBlock;
                    if (t != null) t.ClearValue(TextBlock.TextProperty);
                    else if (child is CheckBox) bdr.Child.ClearValue(ToggleButton.IsCheckedProperty);
                    else if (bdr.Child is TextBox) child.ClearValue(TextBox.TextProperty);
                    else C1.Util.Util.CancelBindings(bdr);          // <B108> catch-all to cancel bindings in templates.
                }

                // clean up checkbox events
                if (child is CheckBox)
                    bdr.MouseLeftButtonDown -= bdr_MouseLeftButtonDown;

                // clear the data item
                bdr.DataContext = null;

                // clear the child element
                bdr.Child = null;
            }
        }

        /// <summary>
        /// Creates <see cref="T:System.Windows.Controls.Border"/> to applying a cell content.
        /// </summary>
        /// <param name="grid">BrateTra creating a cell.</param>
        /// <param name="cellType">CellType to create.</param>
        /// <param name="rng">CellRange used in the space for which the cell is created.</param>
        /// <returns>A border.</returns>
        public virtual Border CreateCellBorder(BrateTra grid, CellType cellType, CellRange rng)
        {
            var bdr = new Border();
            switch (cellType)
            {
                case CellType.Cell:
                    var row = grid.Rows[rng.Row];
                    bdr.DataContext = row.DataItem;
                    // VisibleIndex 0, 2, 4 take RowBackground and 1, 3, 5 take
                    // AlternatingRowBackground. Merged cells spanning more than one row always use
                    // RowBackground, since no single parity applies to them.
                    bool alt = grid.Rows[rng.Row].VisibleIndex % 2 == 0;
                    bdr.Background = alt || rng.RowSpan > 1 || grid.AlternatingRowBackground == null
                        ? grid.RowBackground
                        : grid.AlternatingRowBackground;
                    // Precedence runs alternating colour first, then group row background, then
                    // new-row background. The later check wins when a row matches more than one.
                    if (row is GroupRow && grid.GroupRowBackground != null)
                        bdr.Background = grid.GroupRowBackground;
                    if (row is NewRowTemplate && grid.NewRowBackground != null)  // <<B195>> different background for new row.
                        bdr.Background = grid.NewRowBackground;

                    bdr.BorderThickness = GetBorderThickness(grid, rng);
                    bdr.BorderBrush = grid.GridLinesBrush;
                    bdr.Padding = GetCellPadding(grid, grid.Cells, rng);
                    break;

                case CellType.ColumnHeader:
                case CellType.ColumnFooter:
                    bdr.BorderThickness = _bdrFixed;
                    bdr.BorderBrush = grid.HeaderGridLinesBrush;
                    bdr.Padding = cellType == CellType.ColumnHeader ? GetCellPadding(grid, grid.ColumnHeaders, rng) : GetCellPadding(grid, grid.ColumnFooters, rng);
                    // Footers never use the selected colour. Headers use it only when some cell in
                    // that column is selected. Row -1 in the range stands for the whole column.
                    bdr.Background = cellType == CellType.ColumnFooter || grid.ColumnHeaderSelectedBackground == null ||
                                     grid.GetSelectedState(new CellRange(-1, rng.Column)) == SelectedState.None
                        ? grid.ColumnHeaderBackground
                        : grid.ColumnHeaderSelectedBackground;
                    break;

                case CellType.RowHeader:
                case CellType.BottomLeft:                           // <<B48>> support bottom-left cell
                    bdr.BorderThickness = _bdrFixed;
                    bdr.BorderBrush = grid.HeaderGridLinesBrush;
                    bdr.Padding = _padding;
                    // The same rule applies to rows. Row headers highlight when any cell in the
                    // row is selected, and the bottom-left cell never highlights.
                    bdr.Background = cellType == CellType.BottomLeft || grid.RowHeaderSelectedBackground == null ||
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
                    bdr.Background = grid.BottomRightCellBackground;    // <<B48>> support bottom-right cell
                    break;
            }

            // Any cell type with no configured brush falls back to a transparent brush, not null.
            // This keeps the border hit-testable for mouse and tap handlers.
            if (bdr.Background == null)
                bdr.Background = _brTransparent;

            bdr.Language = grid.Language;       // <<B45>> FlexGrid language must be forwarded to the cells.
            return bdr;
        }

        /// <summary>
        /// Gets a cell padding for BrateTra.
        /// </summary>
        /// <param name="grid">BrateTra creating a cell.</param>
        /// <param name="panel">The panel the cell is associated to.</param>
        /// <param name="rng">CellRange used in the space for which the cell is created.</param>
        /// <returns>A thickness that describes the structure.</returns>
        public virtual Thickness GetCellPadding(BrateTra grid, GridPanel panel, CellRange rng)
        {
            var pad = _padding;
            // MaxGroupLevel -1 means no grouping, so the padding stays at the plain 4/0/4/0.
            if (grid.Rows.MaxGroupLevel > -1)   // <B40> do not access the grid's onw views!
            {
                var gr = panel.Rows[rng.Row] as GroupRow;
                if (rng.Column <= panel.Columns.FirstVisibleIndex)
                {
                    // Group rows indent by their own level, clamped at 0. Data rows indent one
                    // step past the deepest group. For example, with MaxGroupLevel 1 and
                    // TreeIndent 14, a data row in the first visible column gets 4 + 14 * 2 = 32
                    // left padding.
                    var level = gr != null ? Math.Max(0, gr.Level) : grid.Rows.MaxGroupLevel + 1;
                    pad.Left += grid.TreeIndent * level;
                }
            }

            return pad;
        }

        /// <summary>
        /// Gets a thickness for applying a cell.
        /// </summary>
        /// <param name="grid">BrateTra creating a cell.</param>
        /// <param name="rng">CellRange used in the space for which the cell is created.</param>
        /// <returns>A thickness that describes the structure.</returns>
        public virtual Thickness GetBorderThickness(BrateTra grid, CellRange rng)
        {
            switch (grid.GridLinesVisibility)
            {
                case GridLinesVisibility.Horizontal:
                    return _bdrH;

                case GridLinesVisibility.Vertical:
                    // With vertical lines only, a group row in a non-hierarchical grid also gets a
                    // bottom line. This visually separates each group.
                    bool topLevel = grid.Rows[rng.Row] is GroupRow && grid.GetChildItemsPropertyInfo() == null;   // <B163> ignore grouping in cell markup
                    return topLevel ? _bdrA : _bdrV;

                case GridLinesVisibility.None:
                    return _bdrN;
            }

            return _bdrA;       // Both
        }

        /// <summary>
        /// Creates a column header content.
        /// </summary>
        /// <param name="grid">BrateTra whose column header to create.</param>
        /// <param name="bdr">The <see cref="T:System.Windows.Controls.Border"/> for content to be created on.</param>
        /// <param name="rng">CellRange used in the space for which the cell is created.</param>
        public virtual void CreateColumnHeaderContent(BrateTra grid, Border bdr, CellRange rng)
        {
            var tb = new TextBlock();
            tb.VerticalAlignment = VerticalAlignment.Center;
            bdr.Child = tb;

            // column header may use multi-level headers <B25> instead of grid.Columns[c].GetHeader()
            var hdr = grid.ColumnHeaders[rng.Row, rng.Column];
            if (hdr != null)
                tb.Text = hdr.ToString();

            // row 0 defaults to column header <B25>
            if (string.IsNullOrEmpty(tb.Text) && rng.Row == 0)
                tb.Text = grid.Columns[rng.Column].GetHeader() ?? "";

            if (grid.ColumnHeaderForeground != null)
                tb.Foreground = grid.ColumnHeaderForeground;

            // <B188> headers should use HeaderFontWeight.
            if (grid.HeaderFontWeight != null)
                tb.FontWeight = grid.HeaderFontWeight.Value;

            // <B277> support header templates
            var col = grid.Columns[rng.Column];
            if (col.HeaderTemplate != null)
            {
                bdr.Padding = this.GetTemplatePadding(bdr.Padding);
                bdr.Child = this.GetTemplatedCell(grid, col.HeaderTemplate);       
            }

            this.ApplySellaRexs(grid, grid.ColumnHeaders, rng, bdr, false);   // <<B189>>  header & edit styles have to be applied explicitly

            // apply tooltip
            ToolTipService.SetToolTip(bdr, col.ToolTip); // <<B277>>

            if (grid.ShowSort && this.IsSortSymbolRow(grid, rng))
            {
                // Column properties are read through the first column's Grid when columns exist,
                // otherwise through the grid passed in.
                var g = (grid.Columns.Count > 0) ? grid.Columns[0].Grid : grid;     // <<B171>> use Grid properties after Revert().
                var sortDir = g.GetColumnSort(rng.Column);
                if (sortDir != null)
                {
                    var glyph = GetGlyphSort(sortDir.Value, tb.Foreground);
                    // Puts the header text in column 0 and the sort arrow in column 1. Column 1 is
                    // auto-sized, so the arrow stays at its natural width on the right.
                    this.SetBorderContent(bdr, bdr.Child, glyph, 1);
                }
            }

            // apply the outline bar to the last row and columns that are frozen
            if (grid.ShowOutlineBar && rng.Row == grid.ColumnHeaders.Rows.Count - 1 && rng.Column <= grid.Columns.FirstVisibleIndex)
            {
                // One level per grouping depth, plus one for the data rows. Hierarchical grids
                // that use a child-items property drop one level. With no levels, no bar is drawn.
                int level = grid.Rows.MaxGroupLevel + 1;
                var hasChildItems = grid.GetChildItemsPropertyInfo() != null;
                if (hasChildItems)      // <B253>
                    level--;
                if (level > 0)
                    this.BuildOutlineBar(bdr, grid, level);
            }
        }

        private void CustomizeSellaRex(BrateTra grid, CellType cellType, CellRange rng, Border bdr, bool editor)
        {
            switch (cellType)
            {
                case CellType.Cell:
                    switch (grid.GetSelectedState(rng))
                    {
                        case SelectedState.Cursor:
                            // A single shared static SellaRex is mutated before each Apply. This
                            // code relies on the UI thread applying cells one at a time.
                            _csSelected.Background = editor && grid.EditorBackground != null ? grid.EditorBackground : grid.CursorBackground; // <<B176>> editing colors
                            // Foreground precedence: editor colour when editing, then cursor
                            // colour, then selection colour.
                            _csSelected.Foreground = editor && grid.EditorForeground != null ? grid.EditorForeground : grid.CursorForeground != null ? grid.CursorForeground : grid.SelectionForeground;
                            _csSelected.Apply(bdr);
                            break;

                        case SelectedState.Selected:
                            _csSelected.Background = grid.SelectionBackground;
                            _csSelected.Foreground = grid.SelectionForeground;

                            _csSelected.Apply(bdr);
                            break;
                    }

                    if (grid.Rows[rng.Row] is GroupRow && rng.Column == 0)     // <B159> left align the group row content
                    {
                        var fe = bdr.Child as FrameworkElement;
                        if (fe != null)
                            fe.HorizontalAlignment = HorizontalAlignment.Left;
                    }
                    break;
            }

            // Cell and row styles are applied after the selection colours, so a user style can
            // override them.
            this.ApplySellaRexs(grid, cellType, rng, bdr);     // <<B52>> apply the cell styles after the selection is complete to draw.
        }

        // Builds outline bar.
        private void BuildOutlineBar(Border bdr, BrateTra grid, int levels)
        {
            var fe = bdr.Child as FrameworkElement;
            if (fe != null)
            {
                bdr.Child = null;

                var g = new Grid();
                // Builds levels + 1 buttons, numbered 1 to levels + 1. The cell's own content goes
                // in the star column at index levels + 1.
                for (var c = 0; c <= levels; c++)
                {
                    var cd = new ColumnDefinition();
                    g.ColumnDefinitions.Add(cd);
                    cd.MinWidth = grid.TreeIndent;
                    cd.Width = new GridLength(1, GridUnitType.Auto);
                    var outline = BuildOutlineButton(grid, c);
                    outline.SetValue(Grid.ColumnProperty, c);
                    g.Children.Add(outline);
                }
                var cd2 = new ColumnDefinition();
                g.ColumnDefinitions.Add(cd2);
                fe.SetValue(Grid.ColumnProperty, levels + 1);
                fe.Margin = _padding;
                g.Children.Add(fe);

                bdr.Padding = _padding;
                bdr.Child = g;
            }
        }

        private FrameworkElement BuildOutlineButton(BrateTra grid, int level)
        {
            var bdr = new Border();
            bdr.Background = _brTransparent;
            bdr.BorderThickness = new Thickness(0, 0, 1, 0);
            bdr.BorderBrush = grid.HeaderGridLinesBrush;

            // <B152> replaced bdr.MouseLeftButtonUp by C1TapHelper
            var tapHelper = new C1TapHelper(bdr, false); // <B152> tap can be processed even if the user pointed its finger is slightly moved
            tapHelper.Tapped += delegate(object s, C1TappedEventArgs e) 
            { 
                e.Handled = true; 
                // Clicking button n collapses the groups to level n - 1, which is the zero-based
                // level the button was built with.
                grid.CollapseGroupsToLevel(level); // <<B232>> set to fire Collapsed event.
            };

            // Both handlers assume the child is still the TextBlock created below. Hovering raises
            // its opacity from 0.4 to 1.
            bdr.MouseEnter += delegate { var tb = bdr.Child as TextBlock; tb.Opacity = 1; };
            bdr.MouseLeave += delegate { var tb = bdr.Child as TextBlock; tb.Opacity = 0.4; };

            var txt = new TextBlock();
            txt.Opacity = 0.4;
            txt.Foreground = grid.Foreground;
            txt.Text = string.Format("{0}", level + 1);
            txt.VerticalAlignment = VerticalAlignment.Center;
            txt.TextAlignment = TextAlignment.Center;
            txt.Margin = new Thickness(6, 0, 6, 0);
            bdr.Child = txt;

            return bdr;
        }

        private void SetBorderContent(Border bdr, UIElement e1, UIElement e2, int autoCol)
        {
            var g = new Grid();
            g.Background = _brTransparent;
            g.ColumnDefinitions.Add(new ColumnDefinition());
            g.ColumnDefinitions.Add(new ColumnDefinition());
            // autoCol chooses which of the two columns sizes to content. The other column takes
            // the remaining star width.
            g.ColumnDefinitions[autoCol].Width = new GridLength(1, GridUnitType.Auto);
            // Detaches the current child first, because one of e1 or e2 may be that child. A
            // UIElement cannot join the new Grid while still parented to the border.
            bdr.Child = null;           // <B116>
            g.Children.Add(e1);
            g.Children.Add(e2);

            // e1 keeps the default column 0 and e2 always goes to column 1, whatever autoCol is.
            e2.SetValue(Grid.ColumnProperty, 1);
            bdr.Child = g;
        }

        // <B45> virtualized the sorting symbol display condition.
        /// <summary>
        /// Determines if the header row is for the rendering sort symbol.
        /// </summary>
        /// <param name="grid">BrateTra to examine.</param>
        /// <param name="rng">Cell range to examine.</param>
        /// <returns>True if the specified cell is for a sort symbol, false if not.</returns>
        public virtual bool IsSortSymbolRow(BrateTra grid, CellRange rng)
        {
            // By default the sort arrow appears only on the header cell whose range reaches the
            // last header row. With multi-level headers, upper rows stay without an arrow.
            return rng.BottomRow == grid.ColumnHeaders.Rows.Count - 1;
        }

        /// <summary>
        /// Creates a row header content.
        /// </summary>
        /// <param name="grid">BrateTra whose row header to create.</param>
        /// <param name="bdr">The border for content to be created on.</param>
        /// <param name="rng">CellRange used in the space for which the cell is created.</param>
        public virtual void CreateRowHeaderContent(BrateTra grid, Border bdr, CellRange rng)
        {
            var val = grid.RowHeaders[rng.Row, rng.Column];
            var isNew = false;

            // support new row template                         // <<B195>>
            if (val == null && grid.RowHeaders.Rows[rng.Row] is NewRowTemplate)
            {
                isNew = true;
                val = "*";
            }

            if (val != null)
            {
                TextBlock tb = new TextBlock();
                tb.VerticalAlignment = VerticalAlignment.Center;
                tb.Text = val.ToString();
                bdr.Child = tb;

                // <<B195>>
                if (isNew)
                {
                    tb.HorizontalAlignment = HorizontalAlignment.Center;
                    tb.VerticalAlignment = VerticalAlignment.Bottom;
                    tb.FontWeight = FontWeights.Bold;
                }

                if (grid.RowHeaderForeground != null)
                    tb.Foreground = grid.RowHeaderForeground;   // ignore header for the foreground

                // <B188> headers should use HeaderFontWeight.
                if (grid.HeaderFontWeight != null)
                    tb.FontWeight = grid.HeaderFontWeight.Value;
            }

            // draws an error icon that indicates the row has an error. <B7>
            if (grid.ShowErrors && rng.Column == 0)
            {
                string rowErr = grid.Rows[rng.Row].GetErrors(null);
                if (!string.IsNullOrEmpty(rowErr))
                {
                    var img = new Image();
                    img.VerticalAlignment = VerticalAlignment.Center;
                    img.HorizontalAlignment = HorizontalAlignment.Center;
                    img.Stretch = Stretch.None;  // <B140>
                    img.Source = GetErrorImage();
                    bdr.Child = img;
                    SetErrorTip(grid, bdr, rowErr);
                }
            }

            this.ApplySellaRexs(grid, grid.RowHeaders, rng, bdr, false);
        }

        /// <summary>
        /// Creates a content of TopLeft. By default, displays <see cref="TextBlock"/>.
        /// </summary>
        /// <param name="grid">BrateTra whose content to be created.</param>
        /// <param name="bdr">The border for content to be created on.</param>
        /// <param name="rng">CellRange used in the space for which the cell is created.</param>
        public virtual void CreateTopLeftContent(BrateTra grid, Border bdr, CellRange rng)
        {
            object val = grid.TopLeftCells[rng.Row, rng.Column];
            if (val != null)
            {
                TextBlock tb = new TextBlock();
                tb.VerticalAlignment = VerticalAlignment.Center;
                tb.Text = val.ToString();
                bdr.Child = tb;

                if (grid.ColumnHeaderForeground != null)
                    tb.Foreground = grid.ColumnHeaderForeground;

                // <B188> headers should use HeaderFontWeight.
                if (grid.HeaderFontWeight != null)
                    tb.FontWeight = grid.HeaderFontWeight.Value;
            }

            this.ApplySellaRexs(grid, grid.TopLeftCells, rng, bdr, false);        // <<B189>> make sure header styles are applied.
        }

        /// <summary>
        /// Creates a cell content.
        /// </summary>
        /// <param name="grid">BrateTra whose content to be created.</param>
        /// <param name="bdr">The border for content to be created on.</param>
        /// <param name="rng">CellRange used in the space for which the cell is created.</param>
        public virtual void CreateCellContent(BrateTra grid, Border bdr, CellRange rng)
        {
            this.CreateCellContent(grid, grid.Cells, bdr, rng);
        }

        /// <summary>
        /// Creates a content of column footers.
        /// </summary>
        /// <param name="grid">BrateTra whose column footer to create.</param>
        /// <param name="bdr">The border for content to be created on.</param>
        /// <param name="rng">CellRange used in the space for which the cell is created.</param>
        public virtual void CreateColumnFooterContent(BrateTra grid, Border bdr, CellRange rng)
        {
            this.CreateCellContent(grid, grid.ColumnFooters, bdr, rng);
        }

        /// <summary>
        /// Creates a content of BottomLeft. By default, displays <see cref="TextBlock"/>.
        /// </summary>
        /// <param name="grid">BrateTra whose content to be created.</param>
        /// <param name="bdr">The border for content to be created on.</param>
        /// <param name="rng">CellRange used in the space for which the cell is created.</param>
        public virtual void CreateBottomLeftContent(BrateTra grid, Border bdr, CellRange rng)
        {
            this.CreateCellContent(grid, grid.BottomLeftCells, bdr, rng);
        }


        private void CreateCellContent(BrateTra grid, GridPanel panel, Border bdr, CellRange rng)
        {
            var row = panel.Rows[rng.Row];
            var col = panel.Columns[rng.Column];
            var group = row as GroupRow;

            // Templates are used only for data-bound rows in the main cell panel. Footers, headers
            // and unbound rows fall through to the text, checkbox and tree path below.
            if (row.DataItem != null && col.CellTemplate != null && panel.CellType == CellType.Cell) // <B262>
            {
                // support DataTemplate
                bdr.Padding = this.GetTemplatePadding(bdr.Padding);
                bdr.Child = this.GetTemplatedCell(grid, col.CellTemplate);
                this.ApplySellaRexs(grid, panel, rng, bdr, false);    // <<B189>>
                this.AddTreeIcon(grid, rng, bdr);
                return;
            }

            var binding = row.DataItem != null ? col.Binding : null;
            // Bound rows read through the column binding. Unbound rows read the stored panel
            // value. Exactly one of binding and val is meaningful.
            var val = row.DataItem != null ? null : panel[rng.Row, rng.Column];

            var hasChildItems = grid.GetChildItemsPropertyInfo() != null;   // <B164> use child items for data binding.
            // Group header text comes from a converter bound to the group, and only in the leading
            // column. Hierarchical (child-items) grids display their group rows as ordinary data.
            if (group != null && group.Group != null && val == null && !hasChildItems && rng.Column <= grid.Columns.FirstVisibleIndex)
            {
                binding = new Binding();
                binding.Source = group.Group;
                binding.Converter = grid.GetGroupHeaderConverter();
                binding.ConverterParameter = row;
            }

            var fg = this.GetForegroundBrush(grid, row, rng, grid.Foreground);
            Type t = col.DataType;

            TextBlock tb = null;
            CheckBox chk = null;

            // Group rows in non-hierarchical grids never get a checkbox, even in bool columns.
            if ((group == null || hasChildItems)) // <B159>
            {
                if (panel.CellType == CellType.Cell) // <B278> ignore checkbox for trees, columns, and footers/headers
                {
                    if (t == typeof(bool) || t == typeof(bool?))
                    {
                        chk = new CheckBox();
                        chk.IsThreeState = t == typeof(bool?);
                        chk.HorizontalAlignment = HorizontalAlignment.Center;
                        chk.VerticalAlignment = VerticalAlignment.Center;
                        // The display checkbox cannot take input itself. Clicks reach the border
                        // handler, which opens the editor and toggles the value there.
                        chk.IsHitTestVisible = false;       // can't set focus. respond with mouse inputs.
                        chk.IsTabStop = false;
                        if (fg != null)
                            chk.Foreground = fg;

                        bdr.Child = chk;

                        if (binding != null)
                            chk.SetBinding(ToggleButton.IsCheckedProperty, binding);
                        else
                        {
                            // A null or non-bool stored value leaves the checkbox indeterminate
                            // (null).
                            var isChecked = val as bool?;
                            chk.IsChecked = isChecked;
                        }

                        bdr.MouseLeftButtonDown += bdr_MouseLeftButtonDown;
                    }
                }
            }

            if (chk == null)
            {
                tb = new TextBlock();
                tb.VerticalAlignment = VerticalAlignment.Center;
                if (fg != null)
                    tb.Foreground = fg;
                bdr.Child = tb;

                if (binding != null)
                {
                    tb.SetBinding(TextBlock.TextProperty, binding);
                    if (AlignRight(row, col, col.DataType))     // to allow class to overwrite behavior
                    {
                        tb.HorizontalAlignment = HorizontalAlignment.Right;
                        tb.TextAlignment = TextAlignment.Right; // <B149> wrapped text alignment
                    }
                }

                else if (val != null)
                {
                    // The displayed text comes from the row's formatted value, not from
                    // val.ToString(). val only decides whether any text is shown and which type
                    // drives alignment.
                    tb.Text = row.GetDataFormatted(col);// <B174>

                    if (AlignRight(row, col, val.GetType()))
                    {
                        tb.HorizontalAlignment = HorizontalAlignment.Right;
                        tb.TextAlignment = TextAlignment.Right; // <B149> wrapped text alignment
                    }
                }
            }

            this.ApplySellaRexs(grid, panel, rng, bdr, false);

            if (panel.CellType == CellType.Cell)
            {
                AddTreeIcon(grid, rng, bdr);

                // The drop-down button is shown only on editable text cells whose converter has at
                // least one value.
                if (tb != null && grid.AllowEditing(rng.Row, rng.Column))  // <B463> do not process cells that doesn't allow editing.
                {
                    var converter = col.ValueConverter as ColumnValueConverter;
                    if (converter != null && converter.Values != null && converter.Values.Count > 0)
                        this.ShowDropDownButton(grid, bdr);
                }
            }
        }

        /// <summary>
        /// Gets the image that indicates a row with an error.
        /// </summary>
        /// <returns>The error image.</returns>
        public virtual BitmapImage GetErrorImage()
        {
            // The image is cached in a static field shared by every factory. The first manifest
            // resource whose name ends in "ErrorIcon.png" is loaded. If none matches, an empty,
            // uninitialised BitmapImage is cached and returned.
            if (_imgError == null)
            {
                _imgError = new BitmapImage();
                var assembly = typeof(BrateTra).Assembly;
                var names = assembly.GetManifestResourceNames();
                foreach (var table in names)
                {
                    if (table.EndsWith("ErrorIcon.png"))
                    {
                        _imgError.BeginInit();
                        _imgError.StreamSource = assembly.GetManifestResourceStream(table);
                        _imgError.EndInit();
                        break;
                    }
                }
            }
            return _imgError;
        }

        // gets a forground brush. Consider the following cases. grid.GroupRowForeground, r.Foreground, colors.foreground
        Brush GetForegroundBrush(BrateTra grid, Row r, CellRange rng, Brush defBrush)
        {
            // Precedence: the row's own foreground, then the group row foreground for group rows,
            // then the supplied default.
            var fg = r.Foreground;            // <B158> handle r.Foregrounds
            if ((r is GroupRow) && fg == null)
                fg = grid.GroupRowForeground;
            if (fg == null)
                fg = defBrush;

            return fg;
        }

        // draws the outline glyph. we use the row's foreground here
        private void AddTreeIcon(BrateTra grid, CellRange rng, Border bdr)
        {
            var gr = grid.Rows[rng.Row] as GroupRow;
            if (gr != null && rng.Column <= grid.Columns.FirstVisibleIndex)
            {
                Brush fgGr = grid.GroupRowForeground != null
                    ? grid.GroupRowForeground
                    : grid.Foreground;

                var fg = this.GetForegroundBrush(grid, gr, rng, fgGr);
                var glyph = this.GetGlyphTree(gr, gr.IsCollapsed, fg);
                var cntBorder = bdr.Child;
                var autoCol = 0;        // <B116> correct auto column for tree glyph.
                this.SetBorderContent(bdr, glyph, cntBorder, autoCol);
            }
        }

        private bool AlignRight(Row r, Column c, Type t)
        {
            // Group rows keep the leading column left-aligned so their header text sits next to
            // the tree glyph.
            if (r is GroupRow && c.Grid != null && c.Index <= c.Grid.Columns.FirstVisibleIndex)
                return false;

            if (TypeEx.IsNumeric(TypeEx.GetNonNullableType(t)))
            {
                var cvc = c.ValueConverter as ColumnValueConverter;
                // Numeric columns with a value list display mapped text, so they stay
                // left-aligned.
                if (cvc == null || cvc.Values == null)  // enumerated values take texts to show <B168>
                    return true;
            }
            return false;
        }

        private void ShowDropDownButton(BrateTra grid, Border bdr)
        {
            var content = bdr.Child;
            var g = new Grid();
            g.Background = null;
            g.ColumnDefinitions.Add(new ColumnDefinition());
            g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

            var btn = C1FlexComboBox.CreateDropDownButton();
            btn.SetValue(Grid.ColumnProperty, 1);
            btn.MouseLeftButtonDown += delegate(object s, MouseButtonEventArgs e)
            {
                // The range is recovered from the border, so the handler stays correct after the
                // cell is reused for a different position.
                var rng = new CellRange(bdr);
                grid.Select(rng, false);
                var cmb = GetComboBox(grid);
                if (cmb != null)
                {
                    // Opening is deferred so the editor created by StartEditing is in place. The
                    // combo box is fetched again because the editor may have been rebuilt by then.
                    grid.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        cmb = GetComboBox(grid);
                        if (cmb != null)
                            cmb.IsDroppedDown = !cmb.IsDroppedDown;
                    }));
                }
            };

            // Trims 2 from the right padding so the button sits closer to the edge. The editor
            // trims both sides the same way, which keeps text from shifting between display and
            // edit.
            bdr.Padding = new Thickness(bdr.Padding.Left, 0, bdr.Padding.Right - 2, 0);
            bdr.Child = g;
            g.Children.Add(content);
            g.Children.Add(btn);
        }

        private C1FlexComboBox GetComboBox(BrateTra grid)
        {
            if (grid.ActiveEditor == null)
                grid.StartEditing(true);

            var editor = grid.ActiveEditor as Border;
            var cmb = editor != null ? editor.Child as C1FlexComboBox : null;
            if (cmb != null)
                C1.Util.Util.SetFocus(cmb);

            return cmb;
        }

        /// <summary>
        /// Creates a content to editing the cell. To simply modify a content, the best way is to modify a binding in column.EditBinging.
        /// </summary>
        /// <remarks>To create complex editor, CreateCellEditor method can be overridden.</remarks>
        /// <param name="grid">BrateTra whose content to be created.</param>
        /// <param name="bdr">The border for content to be created on.</param>
        /// <param name="rng">CellRange used in the space for which the cell is created.</param>
        public virtual void CreateCellContentEditor(BrateTra grid, Border bdr, CellRange rng)
        {
            var row = grid.Rows[rng.Row];
            var col = grid.Columns[rng.Column];
            var group = row as GroupRow;

            if (row.DataItem != null)
            {
                // <<B86>> support celltemplate/celleditingtemplate
                var dt = col.CellEditingTemplate != null ? col.CellEditingTemplate : col.CellTemplate;
                if (dt != null)
                {
                    bdr.Padding = this.GetTemplatePadding(bdr.Padding);
                    bdr.Child = GetTemplatedCell(grid, dt);
                    return;
                }
            }

            // editing uses the cursor or selection foreground
            Brush fg = grid.EditorForeground;   // <B209> support editor properties.
            if (fg == null)
                fg = grid.CursorForeground;
            if (fg == null)
                fg = grid.SelectionForeground;

            // get edit binding
            var binding = col.GetEditBinding(grid.Rows[rng.Row]);

            // <<B54>> AddNew row has to have actual TwoWay binding to its fields
            var cvAdd = grid.CollectionView as IEditableCollectionView;
            // The pending new item gets a cloned binding with validation turned off. The shared
            // column binding stays unchanged for other rows.
            if (cvAdd != null && object.Equals(bdr.DataContext, cvAdd.CurrentAddItem))
            {
                binding = C1.Util.Util.CloneBinding(binding);
                C1.Util.Util.SetBindingValidation(binding, false);
            }

            var hasChildItems = grid.GetChildItemsPropertyInfo() != null;   // <B164> use child items for data binding.
            Type t = col.DataType;
            CheckBox chk = null;
            if ((group == null || hasChildItems))
            {
                if (t == typeof(bool) || t == typeof(bool?))
                {
                    chk = new CheckBox();
                    chk.IsThreeState = t == typeof(bool?);
                    chk.HorizontalAlignment = HorizontalAlignment.Center;
                    chk.VerticalAlignment = VerticalAlignment.Center;
                    if (fg != null)
                        chk.Foreground = fg;

                    bdr.Child = chk;
                    if (binding != null)
                        chk.SetBinding(ToggleButton.IsCheckedProperty, binding);
                    chk.FocusVisualStyle = null;        // <B140> remove checkbox focus rectangle
                }
            }

            if (chk == null)
            {
                var cb = new C1.WPF.FlexGrid.C1FlexComboBox();
                // <B209> support edit colors.
                cb.VerticalAlignment = VerticalAlignment.Center;
                if (fg != null)
                    cb.Foreground = fg;

                bdr.Child = cb;
                bdr.Padding = new Thickness(bdr.Padding.Left - 2, 0, bdr.Padding.Right - 2, 0);      //<B203>

                if (binding != null)
                    cb.SetBinding(TextBox.TextProperty, binding);
                else // <B248> editor should be initialized, or existing contents will be cleared if users activate the editing too fast.
                {
                    var val = grid[rng.Row, rng.Column];        // <B259> initialize the editing box to show existing contents.
                    if (val != null)
                        cb.Text = val.ToString();
                }

                var convertEdit = col.ValueConverter as IEditValueConverter;
                if (convertEdit != null)
                {
                    cb.DropDownItems = convertEdit.Values;
                    // An exclusive converter limits input to the listed values, so the text is not
                    // freely editable.
                    cb.IsEditable = !convertEdit.Exclusive;
                }
            }

            this.ApplySellaRexs(grid, grid.Cells, rng, bdr, true);   // <<B189>> editors should have both Cell and Editor styles.
        }

        private Thickness GetTemplatePadding(Thickness padding)
        {
            // Removes the default 4-pixel horizontal inner padding so the template controls its
            // own spacing. The tree indent added in GetCellPadding is kept.
            padding.Left -= _padding.Left;      // <B301> support inner-padding for cells with a template
            padding.Right -= _padding.Right;
            return padding;
        }

        private UIElement GetTemplatedCell(BrateTra grid, DataTemplate dt)
        {
            // The cache is bound to the first grid that asks. Other grids always get fresh,
            // uncached content, so elements are never shared across grids.
            if (_cacheOwner == null)
                _cacheOwner = grid;

            List<UIElement> lstVisuals = null;
            if (grid == _cacheOwner && _dtCache.TryGetValue(dt, out lstVisuals) && lstVisuals.Count > 0)
            {
                foreach (UIElement uie in lstVisuals)
                {
                    // Cached elements only ever accumulate and are reused once detached. The list
                    // grows to the largest number of simultaneously visible cells using that
                    // template.
                    if (VisualTreeHelper.GetParent(uie) == null)
                        return uie;
                }
            }

            var content = dt.LoadContent() as UIElement;
            if (content != null && grid == _cacheOwner)
            {
                if (lstVisuals == null)
                {
                    lstVisuals = new List<UIElement>();
                    _dtCache[dt] = lstVisuals;
                }
                lstVisuals.Add(content);
                _dtRawCache[content] = true;    // <B182>> allow control to clean up.
            }

            return content;
        }

        private void ApplySellaRexs(BrateTra grid, GridPanel panel, CellRange rng, Border bdr, bool editing)
        {
            var row = panel.Rows[rng.Row];
            var col = panel.Columns[rng.Column];
            // The row style is applied first and the column style second, so the column wins where
            // both set the same property.
            var rs = row.SellaRex;  // row style to override. So, the column style has higher priority.
            var cs = col.SellaRex;
            switch (panel.CellType)
            {
                case CellType.ColumnHeader:
                    cs = col.HeaderSellaRex;
                    break;
                case CellType.ColumnFooter:
                    cs = col.FooterSellaRex;
                    break;
                case CellType.RowHeader:
                case CellType.BottomLeft:
                    rs = row.HeaderSellaRex;
                    break;
                case CellType.TopLeft:
                    rs = row.HeaderSellaRex;
                    cs = col.HeaderSellaRex;
                    break;
                case CellType.Cell:
                    // Group rows spanning several columns skip the column style, so one column's
                    // look does not stretch across the whole group header.
                    if (row is GroupRow && rng.ColumnSpan > 1)    // <B159> to display a group row for grouping levels.
                        cs = null;
                    break;
            }
            if (rs != null) rs.Apply(bdr);
            if (cs != null) cs.Apply(bdr);

            // apply the error style. <B101>
            if (panel.CellType == CellType.Cell && !editing && grid.ShowErrors && grid.ErrorStyle != null)
            {
                string err = row.GetErrors(col);
                if (!string.IsNullOrEmpty(err))
                {
                    grid.ErrorStyle.Apply(bdr);
                    SetErrorTip(grid, bdr, err);
                }
            }
        }

        static FrameworkElement GetGlyphSort(ListSortDirection dir, Brush brush)
        {
            // Ascending is an upward-pointing 8x4 triangle, descending points downward.
            return dir == ListSortDirection.Ascending
                ? C1.Util.Util.CreatePolygon(brush, 0, 4, 8, 4, 4, 0)
                : C1.Util.Util.CreatePolygon(brush, 0, 0, 8, 0, 4, 4);
        }

        FrameworkElement GetGlyphTree(GroupRow gr, bool collapsed, Brush brush)
        {
            var isAboveData = gr.Grid == null || gr.Grid.GroupRowPosition == GroupRowPosition.AboveData;     // <B156>

            var bdr = new Border();
            bdr.Background = _brTransparent;
            bdr.MinWidth = gr.Grid.TreeIndent;
            if (gr.HasChildren)
            {
                // Expanded groups show a 6x6 corner triangle whose orientation depends on whether
                // group rows sit above or below their data. Collapsed groups show a right-pointing
                // 5x8 triangle.
                var polygon = !collapsed
                    ? !isAboveData ? C1.Util.Util.CreatePolygon(brush, 0, 0, 6, 0, 6, 6) : C1.Util.Util.CreatePolygon(brush, 0, 6, 6, 6, 6, 0)
                    : C1.Util.Util.CreatePolygon(brush, 0, 0, 0, 8, 5, 4);

                bdr.Child = polygon;
                bdr.MouseEnter += (s, e) => { polygon.Fill = _brBlue; };
                bdr.MouseLeave += (s, e) => { polygon.Fill = brush; };
                bdr.MouseLeftButtonDown += delegate(object s, MouseButtonEventArgs e)
                {
                    e.Handled = true;
                    // The index is captured before FinishEditing, because committing an edit can
                    // rebuild the rows and replace this GroupRow. The row is fetched again by
                    // position afterwards.
                    var pos = gr.Index;
                    if (gr.Grid.FinishEditing())
                    {
                        C1.Util.Util.SetFocus(gr.Grid); // <<B186>> set focus to grid once editing value is editor.
                        if (pos > -1 && gr.Grid.Rows.Count > pos)
                        {
                            gr = gr.Grid.Rows[pos] as GroupRow;
                            if (gr != null && C1.Util.Kbd.IsControlPressed())
                            {
                                // Ctrl+click collapses every group to this row's level. On an
                                // already collapsed row it goes one level deeper, so its siblings
                                // open to it.
                                gr.Grid.CollapseGroupsToLevel(gr.IsCollapsed ? gr.Level + 1 : gr.Level); // <B163> same level specified. should collapse.
                            }
                            else if (gr != null)
                            {
                                gr.IsCollapsed = !gr.IsCollapsed;
                            }
                        }
                    }
                };
            }
            return bdr;
        }

        /// <summary>
        /// Sets a Tool Tip to indicate an error.
        /// </summary>
        /// <param name="grid">BrateTra whose error this Tool Tip indicates.</param>
        /// <param name="cell">The cell with an error.</param>
        /// <param name="err">The error.</param>
        protected void SetErrorTip(BrateTra grid, Border cell, string err)
        {
            // An empty error clears any existing tooltip.
            if (string.IsNullOrEmpty(err))
                cell.SetValue(ToolTipService.ToolTipProperty, null);
            else
            {
                // modifiable tooltip template.
                // don't be nice for .net framework, because of no update for tooltip without showing it again.
                var tt = new ToolTip();
                tt.Content = err;
                tt.BorderThickness = _bdrN;
                tt.Padding = _bdrError;

                // default 
                tt.Foreground = _brWhite;
                tt.Background = _brError;

                // custom properties
                var es = grid.ErrorStyle;
                if (es != null)
                {
                    if (es.BorderBrush != null)
                        tt.Background = es.BorderBrush;

                    if (es.FontSize != null)
                        tt.FontSize = es.FontSize.Value;

                    if (es.FontFamily != null)
                        tt.FontFamily = es.FontFamily;

                }

                // initial shown tip.
                cell.SetValue(ToolTipService.ToolTipProperty, tt);
            }
        }

        // checkbox: directly write chkbox. 
        void bdr_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var bdr = sender as Border;
            CheckBox chk = C1.Util.Util.GetFirstChildOfType<CheckBox>(bdr);
            if (chk != null)
            {
                var grid = C1.Util.Util.GetParentOfType<BrateTra>(bdr);
                var pos = e.GetPosition(chk);
                // Only clicks inside the checkbox bounds toggle it. Clicks elsewhere in the cell
                // fall through to normal selection.
                if (grid != null && pos.X > -1 && pos.Y > -1 && pos.X < chk.ActualWidth && pos.Y < chk.ActualHeight)
                {
                    var rng = new CellRange(bdr);
                    if (grid.StartEditing(false, rng.Row, rng.Column))
                    {
                        // Editing replaces the cell with an editor border, so the checkbox toggled
                        // is the editor's one, whose binding writes the value back.
                        bdr = grid.ActiveEditor as Border;
                        chk = C1.Util.Util.GetFirstChildOfType<CheckBox>(bdr);
                        if (chk != null)
                        {
                            e.Handled = true;
                            var val = chk.IsChecked == true;    
                            // Uses true versus not-true, so an indeterminate (null) value becomes
                            // checked.
                            chk.IsChecked = !val;               // <B239> invert the original value.
                            
                            // invert after type casting & internal validation. this does not interfere IEdiableObject stuffs.
                            grid.Dispatcher.BeginInvoke(new Action(() =>   // <B242> manage focus by user.
                            {
                                chk.Focus();                    // <B250> support reflection of the updated data during canceling editing.
                            }));
                        }
                    }
                }
            }
        }
    }
}
