/*
 * Lets users filter grid data by typing into one editor cell per column in a dedicated filter row.
 * Each keystroke raises the cell's AutoComplete event. OnAutoComplete may complete the text, then
 * stores the text and a built FilterExpression in Filters, keyed by the column's Binding, and
 * starts PerformFiltering. After Delay, PerformFiltering merges every stored expression into the
 * grid's current filter, one scope per column, and applies it only if Filters did not change
 * during the wait. OnFilterChanged does the reverse, re-reading cell texts from the grid's filter
 * when something else changed it.
 */
using C1.DataCollection;
using C1.WPF.Input;
using C1.WPF.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.DataFilter;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Represents an initialized row used for filtering data displayed by grid.
    /// </summary>
    public class GridFilterRow : GridRow
    {
        /// <summary>
        /// Keyed by column Binding path; each value pairs the text shown in the cell with the
        /// expression built from it. A null expression means the text was empty, and
        /// PerformFiltering then removes that column's scope from the grid filter.
        /// </summary>
        private Dictionary<string, (string, FilterExpression)> Filters { get; set; } = new ();
        /// <summary>
        /// Gets or sets the delay after user input before the search will be performed.
        /// </summary>
        /// <remarks>
        /// Specify <c>TimeSpan.Zero</c> to disable delay.
        /// </remarks>
        public TimeSpan Delay { get; set; } = TimeSpan.FromMilliseconds(400);
        /// <summary>
        /// Gets or sets the text that is displayed in the editor when no value has been entered.
        /// </summary>
        public string Placeholder { get; set; } = "";

        /// <summary>
        /// One permit, so only one PerformFiltering run builds and applies a filter at a time;
        /// later runs wait on WaitAsync until the finally block releases it.
        /// </summary>
        SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Initializes a new instance of the <see cref="GridFilterRow"/> class.
        /// </summary>
        public GridFilterRow()
        {
            AllowDragging = false;
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the search is case sensitive.
        /// </summary>
        public bool MatchCase { get; set; }
        /// <summary>
        /// Gets or sets a value that indicates whether the search only finds row that exactly match the current value.
        /// </summary>
        public bool MatchWholeWord { get; set; }
        /// <summary>
        /// Gets or sets a value that indicates whether the editor automatically completes the word while typing.
        /// </summary>
        public bool AutoComplete { get; set; }

        /// <summary>
        /// Gets a value that indicates whether the user's input is being filtered.
        /// </summary>
        public bool IsFiltering { get; private set; }

        /// <summary>
        /// When overridden in a derived class, called after the <see cref="GridRow.Grid"/> property is initialized.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            // Keeps cell texts in step with filters set elsewhere on the grid; the matching
            // unsubscribe is in OnDetached.
            this.Grid.FilterChanged += this.OnFilterChanged;
        }

        /// <inheritdoc/>
        protected override void OnDetached()
        {
            base.OnDetached();

            this.Grid.FilterChanged -= this.OnFilterChanged;
        }

        private void OnFilterChanged(object sender, EventArgs e)
        {
            // IsFiltering is true while PerformFiltering applies this row's own filter, so that
            // change is not read back into Filters.
            if (!IsFiltering)
            {
                var filter = IDataCollectionEx.GetFilterExpression(this.Grid.DataCollection);
                // Iterates over a copy because entries are removed or replaced inside the loop,
                // which would break enumeration of the live dictionary.
                foreach (var kvp in Filters.ToList())
                {
                    // Extracts only the part of the grid's filter that belongs to this column's
                    // binding path.
                    var colFilter = ScopedFilterExpressionEx.GetExpresssionInScope(filter, kvp.Key);
                    if (colFilter != kvp.Value.Item2)
                    {
                        // The column's scoped expression changed. If it no longer contains a
                        // Contains operation on this path, the entry is dropped and the cell will
                        // show empty text.
                        var info = GetFilterInfo(kvp.Key, kvp.Value.Item1, kvp.Value.Item2, colFilter);
                        if (!info.HasValue)
                        {
                            Filters.Remove(kvp.Key);
                        }
                        else
                        {
                            Filters[kvp.Key] = info.Value;
                        }
                    }
                }
            }
            // Runs even during own filtering, so the cells re-read their text from the updated
            // Filters.
            this.Refresh(GridRowColType.Cell, -1);
        }

        /// <summary>
        /// Searches an expression depth-first for the first Contains operation on filterPath. It
        /// descends only into And combinations; Or combinations and other expression types yield
        /// null. Example: And(Contains(Name,"ab"), Equal(Age,3)) with path Name gives ("ab",
        /// Contains(Name,"ab")).
        /// </summary>
        private (string Text, FilterExpression FilterExpression)? GetFilterInfo(string filterPath, string filterString, FilterExpression filterExpression, FilterExpression expression)
        {
            switch (expression)
            {
                case FilterNaryExpression nary:
                    if (nary.FilterCombination == FilterCombination.And)
                    {
                        foreach (var item in nary.Expressions)
                        {
                            var info = GetFilterInfo(filterPath, filterString, filterExpression, item);
                            if (info != null)
                            {
                                return info;
                            }
                        }
                    }
                    break;
                case FilterOperationExpression o:
                    if (o.FilterOperation == FilterOperation.Contains && o.FilterPath == filterPath)
                    {
                        // The text is Value.ToString(), which can be null, while the rebuilt
                        // expression substitutes "" for a null value.
                        return (o.Value?.ToString(), new FilterOperationExpression(o.FilterPath, FilterOperation.Contains, o.Value?.ToString() ?? ""));
                    }
                    break;
                default:
                    break;
            }
            return null;
        }

        /// <inheritdoc/>
        protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            // The row header shows a busy indicator while a filter is being applied, otherwise the
            // grid's filter icon template or the default funnel.
            if (cellType.GetColumnType() == GridColumnRowColType.RowHeader)
            {
                if (IsFiltering)
                {
                    return typeof(C1ActivityIndicator);
                }
                return this.Grid?.FilterIconTemplate ?? C1IconTemplate.Funnel;
            }
            // For a non-filterable column, typeof(object) matches none of the branches in
            // CreateCellContent, so the base implementation creates that cell.
            if (!AllowFilteringColumn(col))
            {
                return typeof(object);
            }
            return typeof(GridFilterCell);
        }

        /// <inheritdoc/>
        protected internal override FrameworkElement CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            if ((cellContentType as Type) == typeof(C1ActivityIndicator))
            {
                return new C1ActivityIndicator() { Width = C1GridControl.DefaultIconSize, Height = C1GridControl.DefaultIconSize };
            }
            // Compared by reference against the same expression GetCellContentType returned, so
            // the template object itself is the content-type key.
            if (cellContentType == (this.Grid?.FilterIconTemplate ?? C1IconTemplate.Funnel))
            {
                var icon = DataTemplateEx.CreateContent<C1Icon>(this.Grid?.FilterIconTemplate ?? C1IconTemplate.Funnel);
                icon.SetRenderSize(C1GridControl.DefaultIconSize, C1GridControl.DefaultIconSize);
                return icon;
            }
            else if (cellContentType as Type == typeof(GridFilterCell))
            {
                var filter = new GridFilterCell();
                filter.SetBackground(BrushEx.Transparent);
                return filter;
            }
            return base.CreateCellContent(cellType, col, cellContentType);
        }

        /// <inheritdoc/>
        protected internal override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            if (cellContent is GridFilterCell filter)
            {
                filter.Placeholder = Placeholder;
                filter.Column = col;
                Filters.TryGetValue(col.Binding, out var cf);
                filter.Text = cf.Item1 ?? "";
                // The cell itself does not delay; debouncing is done in PerformFiltering, which
                // waits this row's Delay.
                filter.Delay = TimeSpan.Zero;
                // Every handler attached here is detached in UnbindCellContent. Keep the two lists
                // in step, or a reused cell would raise a handler more than once.
                filter.AutoComplete += OnAutoComplete;
                filter.Padding = this.Grid.CellPadding;
                // Shows the filter icon when the column's FilterDataCollection already has a
                // filter expression, and the column options icon otherwise.
                filter.OptionsIconTemplate = IDataCollectionEx.GetFilterExpression(col.FilterDataCollection) != null ? this.Grid.FilterIconTemplate : this.Grid.ColumnOptionsIconTemplate;
                filter.IsDropDownOpenChanged += this.OnDropDownOpenChanged;
                filter.ApplyExecuted += this.OnApplyExecuted;
                filter.ClearExecuted += this.OnClearExecuted;
            }
            else
            {
                base.BindCellContent(cellContent, cellType, col);
            }
        }

        /// <inheritdoc/>
        protected internal override void UnbindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            if (cellContent is GridFilterCell filter)
            {
                filter.AutoComplete -= OnAutoComplete;
                filter.IsDropDownOpenChanged -= OnDropDownOpenChanged;
                filter.ApplyExecuted -= this.OnApplyExecuted;
                filter.ClearExecuted -= this.OnClearExecuted;
            }
            else
            {
                base.UnbindCellContent(cellContent, cellType, col);
            }
        }

        /// <inheritdoc/>
        internal override bool IsDataRow()
        {
            return false;
        }

        private bool AllowFilteringColumn(GridColumn col)
        {
            // Requires both the column's own flag and a collection that reports it can filter.
            return col.AllowFiltering && (IDataCollectionEx.CanFilter(col.FilterDataCollection));
        }

        /// <inheritdoc/>
        protected internal override bool AllowEditing(GridColumn column)
        {
            return false;
        }

        async void OnAutoComplete(object sender, TextBoxAutoCompleteEventArgs e)
        {
            // The deferral holds the event open across the await, so changes to e.Text and
            // e.AutoComplete made afterwards still reach the editor. It is completed in finally,
            // before filtering starts.
            var deferral = e.GetDeferral();
            try
            {
                var filterCell = sender as GridFilterCell;
                var column = filterCell.Column;
                var filterString = e.Text;

                // Completion needs the AutoComplete option and non-empty input; otherwise the raw
                // text is stored as typed.
                if (AutoComplete && e.Text.Length > 0)
                {
                    // Let the input do its thing before autocompleting.
                    await Task.Yield();

                    string result = "";
                    if (column.DataMap is not null)
                    {
                        result = column.DataMap.DisplayValues.FirstOrDefault(item => item.StartsWith(e.Text, StringComparison.InvariantCultureIgnoreCase));
                    }
                    else
                    {
                        // Scans the source items only when their type matches the grid
                        // collection's item type, so the column's value accessors apply to them.
                        // Raw values are de-duplicated before being turned into display text.
                        var source = IDataCollectionEx.GetSource(this.Grid.DataCollection);
                        if (source?.GetItemType() == this.Grid.DataCollection.GetItemType())
                        {
                            try
                            {
                                result = source.Cast<object>()
                                                .Select(item => column.GetCellValue(item))
                                                .Distinct()
                                                .Select(item => column.GetCellDisplayValue(item))
                                                .Where(text => text?.StartsWith(e.Text, StringComparison.InvariantCultureIgnoreCase) ?? false)
                                                .FirstOrDefault();
                            }
                            catch
                            {
                            }
                        }
                    }
                    // Neither source gives a match when result is null, empty, or left at ""
                    // because the scan threw.
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        // Example: typing "jo" with "John" found makes e.Text "Jo" and the
                        // suggestion "hn". The filter uses only the typed prefix, taking its
                        // casing from the matched value.
                        filterString = result.Substring(0, e.Text.Length);
                        e.Text = filterString;
                        e.AutoComplete = result.Substring(e.Text.Length);
                    }
                }
                // Stored even for empty text; the null expression this yields makes
                // PerformFiltering clear the column's filter.
                Filters[column.Binding] = (filterString, GetFilterExpression(column, filterString));
            }
            finally
            {
                deferral.Complete();
            }
            // Not awaited, so the handler returns while filtering continues in the background.
            _ = PerformFiltering();
        }

        /// <summary>
        /// For mapped columns, the bound values are keys, so the display texts are matched and
        /// their keys are filtered with In. Example: displays "Red"→1 and "Green"→2; "re" without
        /// MatchCase matches both, giving In [1,2].
        /// </summary>
        private FilterExpression GetFilterExpression(GridColumn column, string filterString)
        {
            if (string.IsNullOrEmpty(filterString))
            {
                return null;
            }
            if (column.DataMap is not null)
            {
                var values = column.DataMap.DataCollection.Where(item => Match(filterString, MatchCase, MatchWholeWord, item.GetPropertyValue<string>(column.DataMap.DisplayMemberPath))).Select(item => item.GetPropertyValue<object>(column.DataMap.SelectedValuePath)).ToArray();
                return new FilterOperationExpression(column.Binding, FilterOperation.In, values);
            }
            else
            {
                return new FilterTextExpression(column.Binding, FilterOperation.Contains, filterString, MatchCase, MatchWholeWord);
            }
        }

        /// <summary>
        /// Snapshots Filters, waits Delay, then proceeds only if nothing changed meanwhile. When a
        /// keystroke arrives during the wait, this run does nothing and the newer call does the
        /// work.
        /// </summary>
        private async Task PerformFiltering()
        {
            var grid = this.Grid;
            try
            {
                var filters = Filters.ToArray();
                await Task.Delay(Delay);
                await _semaphore.WaitAsync();
                if (filters.SequenceEqual(Filters.ToArray()))
                {
                    // Starts from the grid's current expression, so filters on other scopes
                    // survive; only the scopes of columns in Filters are replaced or removed.
                    FilterExpression filter = IDataCollectionEx.GetFilterExpression(this.Grid.DataCollection);
                    foreach (var item in filters)
                    {
                        var column = grid.Columns[item.Key];
                        if (item.Value.Item2 == null)
                        {
                            filter = ScopedFilterExpressionEx.RemoveExpressionInScope(filter, item.Key);
                        }
                        else
                        {
                            filter = ScopedFilterExpressionEx.ReplaceExpressionInScope(filter, item.Key, item.Value.Item2);
                        }
                    }
                    // Set before FilterAsync so OnFilterChanged, raised by that call, skips
                    // re-reading Filters. The header refresh then swaps the icon for the busy
                    // indicator.
                    IsFiltering = true;
                    this.Refresh(GridRowColType.Header, -1);
                    if (grid.DataCollection is not null)
                    {
                        await IDataCollectionEx.FilterAsync(grid.DataCollection, filter);
                    }
                }
            }
            catch
            {
                // If we get exceptions during filtering, it's most likely because the user has changed the filters again since.
                // If that were not the case, there'd be little we can do about it.
            }
            finally
            {
                // Runs even when the run skipped filtering or threw, restoring the icon and
                // releasing the permit.
                IsFiltering = false;
                this.Refresh(GridRowColType.Header, -1);
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Returns false for a null value. Whole-word mode wraps the escaped query in word
        /// boundaries. Example: "an" matches "an apple" but not "Ann", because the second "n" is a
        /// word character.
        /// </summary>
        private static bool Match(string query, bool matchCase, bool matchWholeWord, string value)
        {
            if (value == null)
            {
                return false;
            }
            if (matchWholeWord)
            {
                return Regex.IsMatch(value, string.Format("\\b{0}\\b", Regex.Escape(query)), matchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
            }
            else
            {
                // Substring search with invariant culture, ignoring case unless matchCase is set.
                return value.Contains(query, matchCase ? StringComparison.InvariantCulture : StringComparison.InvariantCultureIgnoreCase);
            }
        }

        /// <summary>
        /// On opening, puts the column's DataFilter into the drop-down and sets button visibility
        /// from its flags. Focus is posted through the dispatcher so it runs after the content is
        /// in place. On closing, a PriteVel content is disposed and cleared.
        /// </summary>
        private void OnDropDownOpenChanged(object sender, PropertyChangedEventArgs<bool> e)
        {
            var filterCell = sender as GridFilterCell;
            if (e.NewValue)
            {
                var filter = filterCell.Column.GetFilter();
                filterCell.DropDownContent = filter.DataFilter;
                filterCell.ApplyButtonVisibility = filter.ShowApplyButton ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                filterCell.ClearButtonVisibility = filter.ShowClearButton ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                DispatcherEx.BeginInvoke(filterCell.Dispatcher, new Action(() => filter.DataFilter.Focus()));
            }
            else if(filterCell.DropDownContent is PriteVel filter)
            {
                filter.Dispose();
                filterCell.DropDownContent = null;
            }
        }

        private async void OnApplyExecuted(object sender, EventArgs e)
        {
            var filterCell = sender as GridFilterCell;
            try
            {
                // Disabled while the filter applies to block repeated clicks; re-enabled in
                // finally. If applying throws, the drop-down stays open.
                filterCell.IsEnabled = false;
                // If the drop-down content is not a PriteVel, the null-conditional produces
                // null and awaiting it throws.
                await (filterCell.DropDownContent as PriteVel)?.ApplyFilterAsync();
                filterCell.IsDropDownOpen = false;
            }
            finally
            {
                filterCell.IsEnabled = true;
            }
        }

        private async void OnClearExecuted(object sender, EventArgs e)
        {
            var filterCell = sender as GridFilterCell;
            try
            {
                filterCell.IsEnabled = false;
                var dataFilter = filterCell.DropDownContent as PriteVel;
                // Reset alone leaves the data filtered; applying afterwards pushes the cleared
                // filter to the grid before the drop-down closes.
                dataFilter.Reset();
                await dataFilter.ApplyFilterAsync();
                filterCell.IsDropDownOpen = false;
            }
            finally
            {
                filterCell.IsEnabled = true;
            }
        }
    }
}
