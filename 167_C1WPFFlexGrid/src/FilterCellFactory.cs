/*
 * Wraps another cell factory so that each column header on the sort-symbol row gets a filter
 * drop-down image, and hosts a ColumnFilterEditor in a Popup shown under that header. CreateCell
 * first delegates to the grid's previous factory, then rebuilds the header content into a
 * two-column Grid with the filter image as its last child; GetFilterGlyph relies on that layout to
 * find the image again. Clicking the image runs ShowFilterEditor, which binds the editor to the
 * column's filter and positions the popup. Scrolling, resizing, focus loss and the editor's
 * CloseEditor event all lead to ClosePopup. One popup and one editor are shared by all columns,
 * and each glyph's visibility is recomputed from the popup state, mouse hover and whether its
 * filter is active.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace C1.WPF.FlexGrid
{
    internal class FilterCellFactory : CellFactory
    {
        // attributes
        static BitmapImage _bmpActiveFilter;
        /// <summary>
        /// Images for active and inactive filters; static, so every header and every instance
        /// reuses the same bitmaps loaded once by the static constructor.
        /// </summary>
        static BitmapImage _bmpInactiveFilter;
        /// <summary>
        /// Shared transform applied to every sort glyph that is moved into a header's wrapper grid.
        /// </summary>
        static ScaleTransform _sortGlyphTransform;
        BrateTra _flex;
        /// <summary>
        /// Factory that was on the grid when this one was built; cell creation, editor creation and
        /// disposal are forwarded to it, and this class only decorates column headers.
        /// </summary>
        ICellFactory _baseCellFactory;
        BrateTraFilter _gridFilter;
        ColumnFilterEditor _editor;
        /// <summary>
        /// Created on the first ShowFilterEditor call and reused for every column afterwards.
        /// </summary>
        System.Windows.Controls.Primitives.Popup _popup;
        /// <summary>
        /// Keeps the editor's own MinWidth while ShowPopup temporarily changes it during measuring.
        /// </summary>
        double _minWidth;

        // static ctor
        static FilterCellFactory()
        {
            _bmpActiveFilter = LoadImage(".ActiveFilter.png");
            _bmpInactiveFilter = LoadImage(".InactiveFilter.png");
            _sortGlyphTransform = new ScaleTransform();
            _sortGlyphTransform.ScaleY = 0.7; // adjust for tiny up-arrows
        }

        // ctor
        public FilterCellFactory(BrateTraFilter filter, BrateTra flex)
        {
            // save parameters
            _flex = flex;
            _gridFilter = filter;
            _baseCellFactory = flex.GetCellFactory();
            // Resizing and scrolling both move headers away from where the popup was placed, so
            // both close it; the handler ignores its arguments, which lets one method serve
            // several events.
            _flex.SizeChanged += _flex_ScrollPositionChanging;
            _flex.ScrollPositionChanging += _flex_ScrollPositionChanging;

            // Goes through the setter so the focus and close handlers get attached.
            Editor = new ColumnFilterEditor();
        }

        // ** properties
        internal ColumnFilterEditor Editor
        {
            get 
            { 
                return _editor; 
            }
            set 
            { 
                // Handlers are detached from the old editor before the swap, so a replaced editor
                // can no longer close the popup or apply filters.
                if (_editor != null)
                {
                    _editor.LostFocus -= editor_LostFocus;
                    _editor.CloseEditor -= _editor_CloseEditor;
                }
                _editor = value;
                if (_editor != null)
                {
                    _editor.LostFocus += editor_LostFocus; 
                    _editor.CloseEditor += _editor_CloseEditor;
                }
            }
        }

        // ** overrides
        internal void ShowFilterEditor(Column col)
        {
            // close editor
            _flex.FinishEditing();

            // adjust view so column is as far right as possible
            _flex.ScrollIntoView(-1, col.Index);
            // Makes the scroll take effect before the popup is built and the anchor is searched
            // for.
            _flex.UpdateLayout();

            // show popup
            if (_popup == null)
            {
                _popup = new System.Windows.Controls.Primitives.Popup();
                _popup.Child = _editor;
                var rootVisual = GetRootVisual(_flex);
                // When the visual root is a Canvas, size changes and lost mouse capture on its
                // first child element close the popup; these subscriptions are made only once,
                // when the popup is first created.
                if (rootVisual is Canvas canvas && canvas.Children.Count > 0 && canvas.Children[0] is FrameworkElement mainWindowRoot)
                {
                    mainWindowRoot.SizeChanged += _flex_ScrollPositionChanging;
                    mainWindowRoot.LostMouseCapture += _flex_ScrollPositionChanging;
                }
                // When the root is a Window, resizing, moving or deactivating it closes the popup.
                if (rootVisual is Window mainWindow)
                {
                    mainWindow.SizeChanged += (s, ep) => ClosePopup();
                    mainWindow.LocationChanged += (s, ep) => ClosePopup();
                    mainWindow.Deactivated += (s, ep) => ClosePopup();
                }
            }
            _popup.Language = _flex.Language;
            // Rebinds the shared editor to this column's filter; UpdateGlyphImage and the click
            // handler compare against this value.
            _editor.Filter = _gridFilter.GetColumnFilter(col);

            _flex.UpdateLayout();
            var anchor = GetAnchorElement(col);
            // If no header element is found, no popup is shown.
            if (anchor != null)
            {
                // Focus waits for Opened because the editor is only displayed once the popup is
                // open.
                _popup.Opened += (s, e) =>
                {
                    _editor.Focus();
                };
                ShowPopup(anchor);
                // Refreshes all glyphs so the one for this column stays visible while its editor
                // is open.
                UpdateHeaderGlyphs();
            }
        }

        internal FrameworkElement GetAnchorElement(Column col)
        {
            var panel = _flex.ColumnHeaders;
            // Filter glyphs live on the last header row; with two header rows this is row 1.
            int bottomRow = panel.Rows.Count - 1;

            // get column header cell (doesn't work when column sizes are zero, try below)
            var anchor = (FrameworkElement)panel.GetCellElement(new CellRange(bottomRow, col.Index));

            // search through children, looking for the cell
            if (anchor == null)
            {
                // Fallback scan of the header panel's Border children for one whose cell range
                // covers both the column and the bottom row; the result stays null if none does.
                foreach (var child in panel.Children)
                {
                    if (child is Border bdr)
                    {
                        var rng = new CellRange(bdr);
                        if (rng.ContainsColumn(col.Index) && rng.ContainsRow(bottomRow))
                        {
                            anchor = bdr;
                            break;
                        }
                    }
                }
            }
            return anchor;
        }

        public override FrameworkElement CreateCell(BrateTra grid, CellType cellType, CellRange rng)
        {
            var elem = _baseCellFactory.CreateCell(grid, cellType, rng);
            // Only column headers are decorated; other cell types and headers that are not a
            // Border come back unchanged from the base factory.
            if (cellType == CellType.ColumnHeader)
            {
                var bdr = elem as Border;
                if (bdr != null)
                {
                    CreateColumnHeaderContent(grid, bdr, rng);
                }
            }
            return elem;
        }

        public override FrameworkElement CreateCellEditor(BrateTra grid, CellType cellType, CellRange rng)
        {
            return _baseCellFactory.CreateCellEditor(grid, cellType, rng);
        }

        public override void DisposeCell(BrateTra grid, CellType cellType, FrameworkElement cell)
        {
            // Undoes the handler wiring done in CreateColumnHeaderContent and CreateDropDown
            // before the base factory disposes the element, so the border keeps no handlers
            // pointing at this factory.
            if (cellType == CellType.ColumnHeader)
            {
                var bdr = cell as Border;

                // remove FlexGridFilter events 
                bdr.MouseEnter -= bdr_MouseEnter;
                bdr.MouseLeave -= bdr_MouseLeave;

                // remove image event from filter glyph
                var img = GetFilterGlyph(bdr);
                if (img != null)
                {
                    img.MouseLeftButtonDown -= img_MouseLeftButtonDown;
                }
            }

            // forward to base provider to dispose of base objects
            _baseCellFactory.DisposeCell(grid, cellType, cell);
        }

        public override void CreateColumnHeaderContent(BrateTra grid, Border bdr, CellRange rng)
        {
            // put the filter button under the sort button, if present
            if (IsSortSymbolRow(grid, rng))
            {
                // get element in header (may be null)
                FrameworkElement glyph = null;
                // A base header holding a Grid with exactly two children, the second a Polygon, is
                // treated as content plus sort glyph; the glyph is detached so it can be re-added
                // to the new wrapper.
                var content = bdr.Child as FrameworkElement;
                var grid_ = content as Grid;
                if (grid_ != null && grid_.Children.Count == 2 && grid_.Children[1] is System.Windows.Shapes.Polygon)
                {
                    glyph = (grid_.Children[1] as System.Windows.Shapes.Polygon);
                    grid_.Children.RemoveAt(1);
                }

                // create wrapper and put content and glyph in it
                bdr.Child = null;
                // The wrapper has a star-sized column for the content and sort glyph, and an Auto
                // column sized to the filter image.
                grid_ = new Grid();
                grid_.Background = null; // SetParent fails when background is set
                grid_.ColumnDefinitions.Add(new ColumnDefinition());
                grid_.ColumnDefinitions.Add(new ColumnDefinition());
                grid_.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Auto);
                bdr.Child = grid_;

                // add element from base provider
                if (content != null)
                {
                    // The original content can be re-parented here because bdr.Child was cleared
                    // above, detaching it from the border.
                    grid_.Children.Add(content);
                }

                // add sort glyph
                if (glyph != null)
                {
                    // The sort glyph shares column 0 with the content, centred at the top and
                    // squashed vertically by the shared transform.
                    glyph.RenderTransform = _sortGlyphTransform;
                    glyph.SetValue(Grid.ColumnProperty, 0);
                    glyph.VerticalAlignment = VerticalAlignment.Top;
                    glyph.HorizontalAlignment = HorizontalAlignment.Center;
                    grid_.Children.Add(glyph);
                }

                // add filter symbol
                var col = grid.Columns[rng.Column];
                var filter = _gridFilter.GetColumnFilter(col);
                var dd = CreateDropDown(filter);
                dd.HorizontalAlignment = HorizontalAlignment.Right;
                dd.SetValue(Grid.ColumnProperty, 1);
                // Added last so GetFilterGlyph finds it as the final child of the wrapper grid.
                grid_.Children.Add(dd);

                // show filter glyph when mouse hovers
                bdr.MouseEnter += bdr_MouseEnter;
                // Hover only toggles glyph visibility; DisposeCell removes these handlers again.
                bdr.MouseLeave += bdr_MouseLeave;
            }
        }

        // create an element to display as a drop-down symbol
        FrameworkElement CreateDropDown(ColumnFilter filter)
        {
            var img = new Image();
            // The filter is stored in Tag; click handling and visibility updates read it back from
            // there.
            img.Tag = filter;
            img.Stretch = Stretch.None;
            img.HorizontalAlignment = HorizontalAlignment.Center;
            img.VerticalAlignment = VerticalAlignment.Center;
            img.MouseLeftButtonDown += img_MouseLeftButtonDown;
            // Starts in the no-hover state, so an inactive filter's glyph begins hidden.
            UpdateGlyphImage(img, false);
            return img;
        }

        void bdr_MouseEnter(object sender, MouseEventArgs e)
        {
            UpdateHeaderGlyph(sender, true);
        }
        void bdr_MouseLeave(object sender, MouseEventArgs e)
        {
            UpdateHeaderGlyph(sender, false);
        }

        // open editor on the image's parent cell
        void img_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // ignore if resizing
            if (_flex.Cursor == Cursors.SizeWE)
            {
                // A west-east resize cursor means the click belongs to a column resize, so the
                // glyph ignores it.
                return;
            }

            // Stops the click from routing on to the header cell.
            e.Handled = true;
            var img = sender as Image;
            var filter = img.Tag as ColumnFilter;

            // hide editor if it's open and relates to this image
            if (_popup != null && _popup.IsOpen && _editor.Filter == filter)
            {
                ClosePopup();
                // The image's parent is the wrapper grid and its parent the header Border; passing
                // true keeps the glyph visible because the mouse is still over it.
                var parent = ((FrameworkElement)img.Parent).Parent;
                UpdateHeaderGlyph(parent, true);
            }
            else
            {
                ShowFilterEditor(filter.Column);
            }
        }

        // handle CloseEditor event from ColumnFilterEditor when the user presses enter or escape
        void _editor_CloseEditor(object sender, CancelEventArgs e)
        {
            // close editor and optionally apply filters
            ClosePopup();
            // A cancelled close leaves the grid's filtering unchanged; otherwise Apply runs for
            // the whole grid filter.
            if (!e.Cancel)
            {
                _gridFilter.Apply();
            }
        }

        // hide editor when it loses focus (and it does not have the focus elsewhere)
        void editor_LostFocus(object sender, RoutedEventArgs e)
        {
            // Focus that moves within the editor, or onto a ComboBoxItem, keeps the popup open.
            if (!ContainsFocus(_editor))
            {
                ClosePopup();
            }
        }

        // redefined to close editor when grid is scrolled
        void _flex_ScrollPositionChanging(object sender, EventArgs e)
        {
            ClosePopup();
        }

        // update filter glyphs on the headers
        void UpdateHeaderGlyphs()
        {
            // Every header child is passed; GetFilterGlyph returns null for children without a
            // Border-and-Grid wrapper ending in an Image, so those are skipped.
            foreach (var obj in _flex.ColumnHeaders.Children)
            {
                UpdateHeaderGlyph(obj, false);
            }
        }
        void UpdateHeaderGlyph(object e, bool mouseOver)
        {
            var img = GetFilterGlyph(e);
            // Requiring a ColumnFilter tag leaves alone any other image that happens to sit last
            // in a header grid.
            if (img != null && (img.Tag as ColumnFilter) != null)
            {
                UpdateGlyphImage(img, mouseOver);
            }
        }

        // update the filter glyph displayed for a filter
        void UpdateGlyphImage(Image img, bool mouseOver)
        {
            var filter = img.Tag as ColumnFilter;
            // The source reflects IsActive even while the image is hidden, so it is already
            // correct whenever it becomes visible.
            img.Source = filter.IsActive ? _bmpActiveFilter : _bmpInactiveFilter;
            if (filter.FilterType == FilterType.None) // always hidden, disabled
            {
                img.Opacity = 0;
                // Hit testing is turned off together with opacity, so an invisible glyph cannot be
                // clicked.
                img.IsHitTestVisible = false;
            }
            else if (_popup != null && _popup.IsOpen && _editor.Filter == filter // visible if editor is open for this filter
                || mouseOver // visible if mouse is over header
                || filter.IsActive) // visible if filter is active
            {
                img.Opacity = 1.0;
                img.IsHitTestVisible = true;
            }
            else // hidden
            {
                // Example: an inactive filter, mouse not over its header, editor open for another
                // column; every condition above fails and the glyph is hidden and not clickable.
                img.Opacity = 0;
                img.IsHitTestVisible = false;
            }
        }

        // get the filter glyph from a header cell image
        Image GetFilterGlyph(object e)
        {
            var bdr = e as Border;
            if (bdr != null)
            {
                var grid = bdr.Child as Grid;
                if (grid != null)
                {
                    // Depends on the wrapper layout, where CreateColumnHeaderContent adds the
                    // filter image as the final child.
                    var img = grid.Children[grid.Children.Count - 1] as Image;
                    if (img != null)
                    {
                        return img;
                    }
                }
            }
            return null;
        }

        // check whether an element (or a child element) has the focus
        static bool ContainsFocus(FrameworkElement e)
        {
            // Walks up the visual tree from the keyboard-focused element; focus on nothing, or on
            // something that is not a FrameworkElement, gives false.
            for (var el = Keyboard.FocusedElement as FrameworkElement; el != null; el = VisualTreeHelper.GetParent(el) as FrameworkElement)
            {
                // Any ComboBoxItem counts as inside, because an open combo box hosts its items in
                // its own popup rather than under the editor.
                var combb = el as ComboBoxItem;
                if (combb != null)
                {
                    return true;
                }
                if (el == e)
                {
                    return true;
                }
            }
            return false;
        }

        // utility code: show Popup with editor
        void ShowPopup(FrameworkElement anchor)
        {
            // show popup
            var p = anchor.TransformToAncestor(_flex).Transform(new Point(0, 0));
            try
            {
                _popup.AllowsTransparency = true;
                _popup.IsOpen = true;
            }
            catch
            {
            }
            // The editor is measured with its MinWidth removed to learn its natural width;
            // MinWidth is then raised to at least that width for a layout pass and restored.
            _minWidth = _editor.MinWidth;
            _editor.MinWidth = 0;
            _editor.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _editor.UpdateLayout();
            _editor.MinWidth = Math.Max(_minWidth, _editor.DesiredSize.Width);
            _editor.UpdateLayout();
            _editor.MinWidth = _minWidth;
            // The popup goes just below the header cell.
            p.Y += anchor.ActualHeight;
            // When MenuDropAlignment is true the offset starts at the cell's right edge; otherwise
            // the editor's right edge lines up with the cell's. Example: cell at x 300, width 100,
            // editor width 250 gives 150 normally or 400 in the other mode; the first is clamped
            // to at least 0, the second to at least 250.
            if (SystemParameters.MenuDropAlignment)
            {
                p.X += anchor.ActualWidth;
                if (p.X < _editor.DesiredSize.Width)
                {
                    p.X = _editor.DesiredSize.Width;
                }
            }
            else
            {
                p.X += anchor.ActualWidth - _editor.DesiredSize.Width;
                if (p.X < 0)
                {
                    p.X = 0;
                }
            }
            _popup.PlacementTarget = _flex;
            _popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Relative;
            _popup.VerticalOffset = p.Y;
            // The offsets are relative to the grid because PlacementTarget is the grid and p was
            // computed in its coordinates; the extra 1 shifts the popup one unit right.
            _popup.HorizontalOffset = p.X + 1;
            if (Application.Current != null && Application.Current.MainWindow != null)
            {
                // Sets the logical focus in the main window's focus scope to the editor.
                System.Windows.Input.FocusManager.SetFocusedElement(Application.Current.MainWindow, _editor);
            }
            // Raised after the popup is positioned; ClosePopup raises the matching closed event.
            _gridFilter.OnEditorOpened(EventArgs.Empty);
        }

        void ClosePopup()
        {
            // The IsOpen guard means scroll, resize, focus loss and close firing together raise
            // OnEditorClosed only once per opening.
            if (_popup != null && _popup.IsOpen)
            {
                _popup.IsOpen = false;
                _gridFilter.OnEditorClosed(EventArgs.Empty);

                // hide filter glyphs
                UpdateHeaderGlyphs();
            }
        }

        // static members

        static BitmapImage LoadImage(string imageName)
        {
            var imgSource = new BitmapImage();
            imgSource.CreateOptions = BitmapCreateOptions.None;
            var asm = System.Reflection.Assembly.GetExecutingAssembly();
            foreach (var resource in asm.GetManifestResourceNames())
            {
                // Matching by suffix ignores the namespace prefix on the manifest name and takes
                // the first match; if none matches, an uninitialised BitmapImage is returned.
                if (resource.EndsWith(imageName, StringComparison.OrdinalIgnoreCase))
                {
                    imgSource.BeginInit();
                    imgSource.StreamSource = asm.GetManifestResourceStream(resource);
                    imgSource.EndInit();
                    break;
                }
            }
            return imgSource;
        }

        static UIElement GetRootVisual(DependencyObject obj)
        {
            // Climbs parents until none remains, leaving obj as the topmost visual ancestor, such
            // as a Window.
            for (var el = obj; el != null; el = VisualTreeHelper.GetParent(obj))
            {
                obj = el;
            }
            return obj as UIElement;
        }
    }
}
