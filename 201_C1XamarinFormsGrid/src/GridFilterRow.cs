/*
 * Provides a filter row whose cells hold one text entry per column, and turns what the user types
 * into a filter on the grid's collection view. Each edit updates a map from column binding to
 * filter text, removing the key when the text is blank, then starts a filtering pass. That pass
 * takes a snapshot of the map, waits for Delay, and applies the filter only if the map has not
 * changed in the meantime, so only the last of a quick burst of edits does any filtering. A
 * semaphore lets one pass run at a time, and while a filter is being applied the row header shows
 * a spinner instead of the filter icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C1.CollectionView;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Represents the row that filters the data of a bound <see cref="BrateTra"/>.
    /// </summary>
    internal class GridFilterRow : GridRow
    {
        /// <summary>
        /// Set the filter to be case-sensitive.
        /// </summary>
        public bool MatchCase { get; set; }

        /// <summary>
        /// Match whole words.
        /// </summary>
        public bool MatchWholeWord { get; set; }

        /// <summary>
        /// Determines if the data is being reloaded with a new filter.
        /// </summary>
        public bool IsFiltering { get; private set; }

        /// <summary>
        /// Gets or sets the placeholder text shown in the filter entries.
        /// </summary>
        public string Placeholder { get; set; }

        /// <summary>
        /// Header cells (the row header and the top-left corner) show a spinner while IsFiltering
        /// is true and the filter icon otherwise. Every other cell type gets a FilterEntry.
        /// CreateCellContent builds the content by matching the type returned here.
        /// </summary>
        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            if (cellType == GridCellType.RowHeader || cellType == GridCellType.TopLeft)
            {
                if (IsFiltering)
                {
                    return typeof(ActivityIndicator);
                }
                else
                {
                    return typeof(C1PathIcon);
                }
            }
            else
            {
                return typeof(FilterEntry);
            }
        }

        protected internal override View CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if (cellContentType as Type == typeof(ActivityIndicator))
            {
                var ai = new ActivityIndicator();
                ai.WidthRequest = 15;
                ai.HeightRequest = 15;

                return ai;
            }

            if (cellContentType as Type == typeof(C1PathIcon))
            {
                var icon = new C1PathIcon();
                icon.SetRenderSize(15, 15);
                icon.Data = "M246.744,13.984c-1.238-2.626-3.881-4.301-6.784-4.301H7.5c-2.903,0-5.545,1.675-6.784,4.301" +
                                "\r\n    c-1.238,2.626-0.85,5.73,0.997,7.97l89.361,108.384v99.94c0,2.595,1.341,5.005,3.545,6.373c1.208,0.749,2.579,1.127,3.955,1.127" +
                                "\r\n    c1.137,0,2.278-0.259,3.33-0.78l50.208-24.885c2.551-1.264,4.165-3.863,4.169-6.71l0.098-75.062l89.366-108.388" +
                                "\r\n    C247.593,19.714,247.982,16.609,246.744,13.984z M143.097,122.873c-1.105,1.34-1.711,3.023-1.713,4.761l-0.096,73.103" +
                                "\r\n    l-35.213,17.453v-90.546c0-1.741-0.605-3.428-1.713-4.771L23.404,24.682h200.651L143.097,122.873z";
                return icon;
            }

            // Any other content type becomes a FilterEntry with a transparent background, so the
            // grid's cell background shows through it.
            var content = new FilterEntry();
            content.SetBackground(ColorEx.Transparent);

            return content;
        }

        protected internal override void BindCellContent(View cellContent, GridCellType cellType, GridColumn col)
        {
            if (cellContent is FilterEntry fe)
            {
                fe.Placeholder = Placeholder;
                fe.Column = col;
                fe.SetPadding(Grid.CellPadding);

                // TryGetValue leaves filter null when the column has no stored filter. This puts
                // back the typed text when a cell is bound again, and clears it for columns that
                // have no filter.
                Filters.TryGetValue(col.Binding, out string filter);
                fe.Text = filter;
                // The handler is attached after Text is set, so putting back the stored text does
                // not start another filtering pass.
                fe.TextChanged += OnTextChanged;
                return;
            }

            base.BindCellContent(cellContent, cellType, col);
        }

        protected internal override void UnbindCellContent(View cellContent, GridCellType cellType, GridColumn col)
        {
            if (cellContent is Entry fe)
            {
                // This removes the subscription made in BindCellContent, so a reused entry no
                // longer changes filters for the column it was bound to before.
                fe.TextChanged -= OnTextChanged;
                return;
            }

            base.UnbindCellContent(cellContent, cellType, col);
        }

        private async void OnTextChanged(object sender, EventArgs e)
        {
            var fe = sender as FilterEntry;
            var column = fe.Column;
            var filterText = fe.Text;

            // Blank or whitespace text removes the column's filter instead of storing an empty
            // condition. For example, typing "ab" in the Name column stores Name → "ab", and
            // clearing the entry removes Name.
            if (string.IsNullOrWhiteSpace(filterText))
            {
                Filters.Remove(column.Binding);
            }
            else
            {
                Filters[column.Binding] = filterText;
            }

            await PerformFiltering();
        }

        /// <summary>
        /// The time to wait for further changes before applying the filter expressions.
        /// </summary>
        public TimeSpan Delay { get; set; } = TimeSpan.FromMilliseconds(400);

        /// <summary>
        /// Lets only one filtering pass hold the collection view at a time. Later passes wait on it
        /// in turn.
        /// </summary>
        private SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Takes filters and uses them to filter the current collection view.
        /// </summary>
        private async Task PerformFiltering()
        {
            try
            {
                var filters = Filters.ToArray();
                // Wait for delay to make sure there are no changes to filters
                await Task.Delay(Delay);

                await _semaphore.WaitAsync();

                // The snapshot from before the delay is compared entry by entry with the map as it
                // is now. If another edit arrived during the wait, this pass applies nothing and
                // leaves the filtering to the later pass.
                if (filters.SequenceEqual(Filters.ToArray()))
                {
                    var func = FilterCombination.And;
                    // Each stored filter becomes a Contains expression on its column, using
                    // MatchCase and MatchWholeWord. The expressions are joined with And, so a row
                    // must match every column's filter.
                    var expression = FilterExpression.Combine(func, Filters.Select(f => new FilterTextExpression(f.Key, FilterOperation.Contains, f.Value, MatchCase, MatchWholeWord)).ToArray());

                    // The flag is set before the header cell is refreshed, so GetCellContentType
                    // picks the spinner while FilterAsync runs.
                    IsFiltering = true;
                    Grid.Refresh(GridCellType.RowHeader, new GridCellRange(Index, 0));

                    await Grid.CollectionView.FilterAsync(expression);
                }
            }
            catch
            {
            }
            finally
            {

                // This runs even when the map had changed and nothing was filtered. The header
                // goes back to the icon, and the semaphore is released for the next pass.
                IsFiltering = false;
                Grid.Refresh(GridCellType.RowHeader, new GridCellRange(Index, 0));
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Keeps track of filters in dictionary. Key is column binding name, value is filter.
        /// </summary>
        Dictionary<string, string> Filters { get; set; } = new Dictionary<string, string>();
    }

    /// <summary>
    /// An Entry that records which column it edits, so the shared OnTextChanged handler knows which
    /// filter key to update.
    /// </summary>
    internal class FilterEntry: Entry
    {
        public GridColumn Column { get; set; }
    }
}
