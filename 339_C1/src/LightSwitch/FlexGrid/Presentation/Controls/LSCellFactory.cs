using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using C1.Silverlight.FlexGrid;
using Microsoft.LightSwitch;
using Microsoft.LightSwitch.Details;
using Microsoft.LightSwitch.Presentation.Framework;
using C1.LightSwitch.FlexGrid.Resources;
using System.Collections.Generic;
using System.Linq;

namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    /// <summary>
    /// Extensions of <see cref="C1.Silverlight.FlexGrid.CellFactory" /> class for
    /// LightSwitch-related features.
    /// </summary>
    public class LSCellFactory : CellFactory
    {
        #region ** fields

        private BrateTra _flex;
        private int?[] _visibleRows;

        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="LSCellFactory" /> class using
        /// the provided flex grid object.
        /// </summary>
        public LSCellFactory(BrateTra flex)
        {
            _flex = flex;
        }

        #endregion

        #region ** object model

        /// <summary>
        /// Maps a grid row index to its position among rows with nonzero ActualHeight, or -1 for a
        /// hidden row. Heights 20, 0, 20 give 0, -1, 1, so the third row takes the alternate
        /// colour. Index must be below Rows.Count.
        /// </summary>
        private int GetVisibleIndex(int index)
        {
            // some "visibility panels" on the screen may not appear on the flex grid
            // as rows; instead we reflect whether it appears in the _visibleRow[] field
            if (_visibleRows == null || _visibleRows.Count() < _flex.Rows.Count)
            {
                // The cache is rebuilt only when the row count outgrows it, so Uncache must be
                // called when row heights change or cached indexes go stale.
                _visibleRows = new int?[_flex.Rows.Count + 1];
            }
            if (_visibleRows[index] != null)
            {
                return _visibleRows[index].Value;
            }

            // find index by going through all visible rows (0..index) and count
            // on the visible ones...
            int visibleIndex = 0;
            // A miss rescans from row 0, refreshing every entry up to index.
            for (int i = 0; i <= index; i++)
            {
                if (_flex.Rows[i].ActualHeight > 0)
                {
                    _visibleRows[i] = visibleIndex;
                    visibleIndex++;
                }
                else
                {
                    _visibleRows[i] = -1;
                }
            }
            return _visibleRows[index].Value;
        }

        /// <summary>
        /// Forces a full rescan on the next lookup.
        /// </summary>
        internal void Uncache()
        {
            _visibleRows = null;
        }

        #endregion

        /// <summary>
        /// Called when the content associated with a cell range has been created or destroyed.
        /// </summary>
        public override void CreateCellContent(BrateTra grid, Border bdr, CellRange range)
        {
            // allow base class to do all its processing
            base.CreateCellContent(grid, bdr, range);

            // only handle single-row cells that are not group rows
            if (range.RowSpan == 1 && !(grid.Rows[range.Row] is GroupRow))
            {
                // get the column
                var col = grid.Columns[range.Column] as LSColumn;

                // update cell with new content
                col.CreateCellContent(grid, bdr, range);
            }
        }

        /// <summary>
        /// Called when an editor element associated with a cell is required.
        /// </summary>
        public override FrameworkElement CreateCellEditor(BrateTra grid, CellType cellType, CellRange rng)
        {
            // get the column
            var col = grid.Columns[rng.Column] as LSColumn;

            // create editor (or get from cache)
            var ce = col.CreateCellEditor(grid, cellType, rng);
            // A null editor from the column falls back to the grid's default editor.
            return ce ?? base.CreateCellEditor(grid, cellType, rng);
        }

        /// <summary>
        /// Static, so one setting applies to every grid using this factory; when false the base
        /// background is kept.
        /// </summary>
        public static bool HandleBorders { get; set; }

        /// <summary>
        /// Called when the border behind a cell range is about to be created.
        /// </summary>
        public override Border CreateCellBorder(BrateTra grid, CellType cellType, CellRange range)
        {
            // allow base class to do all its processing
            var bdr = base.CreateCellBorder(grid, cellType, range);

            // apply background color
            if (HandleBorders && cellType == CellType.Cell && grid.GetSelectedState(range) == SelectedState.None)
            {
                // no user-select, so determine row and row type
                var row = grid.Rows[range.Row];

                // new item goes on top
                if (row.DataItem is NewItemPlaceholderDataContext && grid.NewRowBackground != null)
                {
                    // The new-item row returns early and is not counted for alternating colours.
                    bdr.Background = grid.NewRowBackground;
                    return bdr;
                }

                // let user color group rows using GroupRowBackground
                if (row is GroupRow && grid.GroupRowBackground != null)
                {
                    // Group rows keep the border the base class produced.
                    return bdr;
                }

                // some panels may not displayed as rows,
                // account for that when calculating alternating colors
                int visibleIndex = GetVisibleIndex(range.Row);

                // apply color if needed
                if (visibleIndex >= 0)
                {
                    // Hidden rows (-1) keep the base background; spanned ranges always get
                    // RowBackground.
                    bdr.Background = (visibleIndex % 2 == 0 || // even row
                        range.RowSpan > 1 || // phantom row
                        grid.AlternatingRowBackground == null) // alternate not defined
                        ? grid.RowBackground // use normal color
                        : grid.AlternatingRowBackground; // use alternate color
                }
            }

            // return border
            return bdr;
        }

        /// <summary>
        /// Called when the content associated with a row header has been created or destroyed.
        /// </summary>
        public override void CreateRowHeaderContent(BrateTra grid, Border bdr, CellRange range)
        {
            // allow base class to do all its processing
            base.CreateRowHeaderContent(grid, bdr, range);

            // Only fills an empty header, so content the base class added is left alone.
            if (!(grid.Rows[range.Row] is GroupRow) && bdr.Child == null)
            {
                // get data item for this row
                var dataItem = grid.Rows[range.Row].DataItem;

                // prepare to paint the right row indicator
                IEntityObject row = null;
                EntityState state = EntityState.Unchanged;
                bool errors = false;
                // Only the grid's selection row counts as selected.
                bool selected = range.Row == grid.Selection.Row;
                BitmapImage img = null;

                // draw the new row indicator (star)
                if (dataItem is NewItemPlaceholderDataContext)
                {
                    img = GetRowHeaderImage("NewRow"); // NewItem = "*"
                }

                // check entity state
                else if (dataItem is IEntityObject)
                {
                    // get entity state
                    row = dataItem as IEntityObject;
                    state = row != null ? row.Details.EntityState : EntityState.Unchanged;

                    // check for errors
                    errors = grid.ShowErrors && row != null && ((IDetailsWithValidation)row.Details).ValidationResults.HasErrors;

                    // show row errors only if this is not the new item being added
                    if (grid.CollectionView is IEditableCollectionView)
                    {
                        // While the view is adding a new item, error icons and tooltips are
                        // suppressed on every row, not only the new one.
                        var view = grid.CollectionView as IEditableCollectionView;
                        errors &= !view.IsAddingNew;
                    }

                    // get the image to use for the data state/errors/selected
                    img = GetRowHeaderImage(state, errors, selected);
                }

                // finally apply the state indicator (if any)
                if (img != null)
                {
                    var image = new Image();
                    image.VerticalAlignment = VerticalAlignment.Center;
                    image.HorizontalAlignment = HorizontalAlignment.Center;
                    image.Stretch = Stretch.None;
                    image.Source = img;
                    bdr.Child = image;

                    // show validation errors in tooltip
                    if (errors)
                    {
                        // Property errors read "DisplayName: Message", others the message alone;
                        // two errors become two lines joined by CRLF.
                        var err = from e in ((IDetailsWithValidation)row.Details).ValidationResults.Errors
                            select e.Property != null
                                ? string.Format("{0}: {1}", ((IDetailsWithVisualization)e.Property).DisplayName, e.Message)
                                : e.Message;
                        // Errors always map to the ErrorRow image, so a tooltip is only set where
                        // an icon is shown.
                        ToolTipService.SetToolTip(bdr, string.Join("\r\n", err));
                    }
                }
            }
        }

        #region ** row header images

        // reuse images as much as possible
        static Dictionary<string, BitmapImage> _dct = new Dictionary<string, BitmapImage>();

        // get images based on resource file name
        private BitmapImage GetRowHeaderImage(string name)
        {
            // A null name yields a null image, meaning no icon is shown.
            BitmapImage img = null;
            if (name != null)
            {
                name = string.Format("/C1.LightSwitch.FlexGrid.Client;component/Resources/{0}.png", name);
                // Images are cached by full resource URI in a static dictionary shared by all
                // instances.
                if (!_dct.TryGetValue(name, out img))
                {
                    img = new BitmapImage(new Uri(name, UriKind.Relative));
                    _dct[name] = img;
                }
            }
            return img;
        }

        // get images based on state, errors and selected
        private BitmapImage GetRowHeaderImage(EntityState state, bool errors, bool selected)
        {
            // get image name based on state, whether there are errors, and whether this is
            // the selected item
            string name = null;
            // Errors take precedence over the entity state and over selection.
            if (errors)
            {
                name = "ErrorRow"; // has validation errors
            }
            else switch (state)
                {
                    case EntityState.Added:
                        name = "AddedRow"; // added row
                        break;
                    case EntityState.Deleted:
                        name = "DeletedRow"; // deleted
                        break;
                    case EntityState.Discarded:
                        name = "DiscardedRow"; // discarded
                        break;
                    case EntityState.Modified:
                        name = "ModifiedRow"; // changed
                        break;
                    case EntityState.Unchanged:
                        // Unchanged rows show an icon only when selected; changed rows show their
                        // state icon whether selected or not.
                        name = selected ? "CurrentRow" : null; // not changed (current or not)
                        break;
                }

            // return the image
            return GetRowHeaderImage(name);
        }

        #endregion
    }
}
