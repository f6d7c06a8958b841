using C1.Core;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;


namespace C1.CollectionView
{
    /// <summary>
    /// Contains extension methods for <see cref="ICollectionView{T}"/>.
    /// </summary>
    public static class ICollectionViewEx
    {
        /// <summary>
        /// These messages are the texts of the NotSupportedException thrown when a view lacks the
        /// matching capability interface or rejects the request.
        /// </summary>
        private static string SORTING_NOT_SUPPORTED = "This collection view doesn't support sorting";
        private static string FILTERING_NOT_SUPPORTED = "This collection view doesn't support filtering";
        private static string GROUPING_NOT_SUPPORTED = "This collection view doesn't support grouping";
        private static string INCREMENTAL_LOADING_NOT_SUPPORTED = "This collection view doesn't support incremental loading";
        private static string REFRESHING_NOT_SUPPORTED = "This collection view doesn't support refreshing";

        #region Sorting
        /// <summary>
        /// Determines whether given collection can support sorting by given <paramref name="sortPath"/>.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="sortPath">The sort path or the name of property.</param>
        /// <returns>True, if sorting is supported. False otherwise.</returns>
        public static bool CanSort<T>(this ICollectionView<T> collectionView, string sortPath) where T : class
        {
            // The path is wrapped as an ascending description, so this asks only whether the path
            // itself is sortable.
            return collectionView.CanSort(new SortDescription(sortPath));
        }
        /// <summary>
        /// Determines whether given collection can support sorting by given <paramref name="sortPath"/> and <see cref="SortDirection"/>.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="sortPath">The sort path or the name of property.</param>
        /// <param name="direction">The sort direction.</param>
        /// <returns></returns>
        public static bool CanSort<T>(this ICollectionView<T> collectionView, string sortPath, SortDirection direction) where T : class
        {
            return collectionView.CanSort(new SortDescription(sortPath, direction));
        }
        /// <summary>
        /// Determines whether given collection can support sorting by given set of <see cref="SortDescription"/>.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="sortDescriptions">The sort descriptions.</param>
        /// <returns>True, if sorting is supported. False otherwise.</returns>
        public static bool CanSort<T>(this ICollectionView<T> collectionView, params SortDescription[] sortDescriptions) where T : class
        {
            // Views that do not implement ISupportSorting report false rather than throwing.
            var supportsSorting = collectionView as ISupportSorting;
            return supportsSorting == null ? false : supportsSorting.CanSort(sortDescriptions);
        }
        /// <summary>
        /// Gets the sort descriptions used by collection.
        /// </summary>
        /// <typeparam name="T">Type of elements of collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <returns>Collection of <see cref="SortDescription"/> elements.</returns>
        public static IReadOnlyList<SortDescription> GetSortDescriptions<T>(this ICollectionView<T> collectionView) where T : class
        {
            // A view without sorting yields an empty array, so callers can enumerate the result
            // without a null check.
            return (collectionView as ISupportSorting)?.SortDescriptions ?? new SortDescription[0];
        }
        /// <summary>
        /// Sorts the collection using provided property path and <see cref="SortDirection"/>.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="sortPath">The sort path or the name of property.</param>
        /// <param name="sortDirection">The sort direction.</param>
        /// <returns>Task object, representing the pending sorting process.</returns>
        public async static Task SortAsync<T>(this ICollectionView<T> collectionView, string sortPath, SortDirection sortDirection = SortDirection.Ascending) where T : class
        {
            await collectionView.SortAsync(new[] { new SortDescription(sortPath, sortDirection) });
        }
        /// <summary>
        /// Sorts the collection using provided property path and <see cref="SortDirection"/>.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="sortPath">The sort path or the name of property.</param>
        /// <param name="sortDirection">The sort direction.</param>
        /// <returns>Task object, representing the pending sorting process.</returns>
        public async static Task SortAsync<T>(this ICollectionView<T> collectionView, Expression<Func<T, object>> sortPath, SortDirection sortDirection = SortDirection.Ascending) where T : class
        {
            // The lambda is reduced to its property path string, so only member access chains such
            // as x => x.A.B are meaningful here.
            await collectionView.SortAsync(sortPath.GetPropertyPath(), sortDirection);
        }
        /// <summary>
        /// Sorts the collection using provided set of <see cref="SortDescription"/>.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="sortDescriptions">The sort descriptions.</param>
        /// <returns>Task object, representing the pending sorting process.</returns>
        public async static Task SortAsync<T>(this ICollectionView<T> collectionView, params SortDescription[] sortDescriptions) where T : class
        {
            // The capability check runs first, so the cast below is only reached when the view
            // implements ISupportSorting.
            if (!collectionView.CanSort(sortDescriptions))
                throw new NotSupportedException(SORTING_NOT_SUPPORTED);

            await (collectionView as ISupportSorting).SortAsync(sortDescriptions);
        }
        /// <summary>
        /// Attach the <see cref="ISupportSorting.SortChanged"/> event handler.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="handler">The event handler.</param>
        public static void AttachSortChanged<T>(this ICollectionView<T> collectionView, EventHandler handler) where T : class
        {
            (collectionView as ISupportSorting).SortChanged += handler;
        }
        /// <summary>
        /// Detach the <see cref="ISupportSorting.SortChanged"/> event handler.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="handler">The event handler.</param>
        public static void DetachSortChanged<T>(this ICollectionView<T> collectionView, EventHandler handler) where T : class
        {
            (collectionView as ISupportSorting).SortChanged -= handler;
        }
        #endregion

        #region Filtering
        /// <summary>
        /// Determines whether given collection can support filtering by given <paramref name="filterExpression"/>.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="filterExpression">The filter expression.</param>
        /// <returns>True, if filtering is supported. False otherwise.</returns>
        public static bool CanFilter<T>(this ICollectionView<T> collectionView, FilterExpression filterExpression) where T : class
        {
            // Views that do not implement ISupportFiltering report false rather than throwing.
            var supportsFiltering = collectionView as ISupportFiltering;
            return supportsFiltering == null ? false : supportsFiltering.CanFilter(filterExpression);
        }        

        /// <summary>
        /// Gets the filter description used by collection.
        /// </summary>
        /// <typeparam name="T">Type of elements of collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <returns>Collection of <see cref="FilterExpression"/> elements.</returns>
        public static FilterExpression GetFilterExpression<T>(this ICollectionView<T> collectionView) where T : class
        {
            // Returns null both when the view cannot filter and when no filter is applied.
            return (collectionView as ISupportFiltering)?.FilterExpression;
        }
        /// <summary>
        /// Filters the collection using provided <paramref name="filterPath"/>, <paramref name="filterOperation"/> and filter <paramref name="value"/>.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="filterPath">The filter path or the name of property.</param>
        /// <param name="filterOperation">The filter operation.</param>
        /// <param name="value">The filter value.</param>
        /// <returns>Task object, representing the pending filtering process.</returns>
        public async static Task FilterAsync<T>(this ICollectionView<T> collectionView, Expression<Func<T, object>> filterPath, FilterOperation filterOperation, object value) where T : class
        {
            await collectionView.FilterAsync(filterPath.GetPropertyPath(), filterOperation, value);
        }
        /// <summary>
        /// Filters the collection using provided <paramref name="filterPath"/>, <paramref name="filterOperation"/> and filter <paramref name="value"/>.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="filterPath">The filter path or the name of property.</param>
        /// <param name="filterOperation">The filter operation.</param>
        /// <param name="value">The filter value.</param>
        /// <returns>Task object, representing the pending filtering process.</returns>
        public async static Task FilterAsync<T>(this ICollectionView<T> collectionView, string filterPath, FilterOperation filterOperation, object value) where T : class
        {
            await collectionView.FilterAsync(new FilterOperationExpression(filterPath, filterOperation, value));
        }
        /// <summary>
        /// Filters the collection containing given <paramref name="query"/>.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="query">The query string.</param>
        /// <param name="treatSpacesAsAndOperator">Treat spaces as an AND operator.</param>
        /// <param name="matchNumbers">Match numbers.</param>
        /// <param name="matchCase">Match case.</param>
        /// <param name="matchWholeWord">Match whole word.</param>
        /// <returns>Task object, representing the pending filtering process.</returns>
        public async static Task FilterAsync<T>(this ICollectionView<T> collectionView, string query, bool treatSpacesAsAndOperator = true, bool matchNumbers = true, bool matchCase = false, bool matchWholeWord = false) where T : class
        {
            // The query is turned into a filter over the view's text fields first, then goes
            // through the same capability check as any other filter.
            await collectionView.FilterAsync(CreateFilterFromString<T>(collectionView, query, treatSpacesAsAndOperator, matchNumbers, matchCase, matchWholeWord));
        }
        /// <summary>
        /// Filters the collection by given predicate.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="predicate">The predicate function.</param>
        /// <returns>Task object, representing the pending filtering process.</returns>
        public async static Task FilterAsync<T>(this ICollectionView<T> collectionView, Func<object, bool> predicate) where T : class
        {
            await collectionView.FilterAsync(new FilterPredicateExpression(predicate));
        }
        /// <summary>
        /// Filters the collection by given filter expression.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="filterExpression">The filter expression.</param>
        /// <returns>Task object, representing the pending filtering process.</returns>
        public async static Task FilterAsync<T>(this ICollectionView<T> collectionView, FilterExpression filterExpression) where T : class
        {
            // A null expression, as passed by RemoveFilterAsync, is still checked here, so the
            // view's CanFilter must accept null for the filter to be removable.
            if (!collectionView.CanFilter(filterExpression))
                throw new NotSupportedException(FILTERING_NOT_SUPPORTED);

            await (collectionView as ISupportFiltering).FilterAsync(filterExpression);
        }

        /// <summary>
        /// Gets the collection of property paths, representing the text fields in possible filtering.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="includeNumbers">Whether or not include numeric fields.</param>
        /// <returns>Collection of property paths that represent text fields in the collection.</returns>
        public static IEnumerable<string> GetTextFields<T>(this ICollectionView<T> collectionView, bool includeNumbers = true) where T : class
        {
            // A primitive or string item type is matched against the item itself, which is
            // represented by the empty path.
            Type type = collectionView.GetItemType();
            List<String> property = new List<string>();
            if (type.DataTypeIsPrimitive())
            {
                // With includeNumbers false, only string data is searched; a numeric item type
                // then yields no fields at all.
                if ((type == typeof(String)) || (type.IsNumeric() && includeNumbers))
                    property.Add("");
            }
            else
            {
                Type typeKind;
                // Only public properties of type string, or numeric ones when allowed, become
                // search fields; nested objects and dates are skipped.
                foreach (var pi in type.GetProperties())
                {
                    typeKind = pi.PropertyType;
                    if ((typeKind == typeof(String)) || (typeKind.IsNumeric() && includeNumbers))
                        property.Add(pi.Name);
                }
            }
            // The fields are gathered eagerly but handed out lazily, so the reflection runs on the
            // first enumeration and again on every later one.
            foreach (var prop in property)
            {
                yield return prop.ToString();
            }
        }        
        /// <summary>
        /// Creates a filter from string.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="query">The query.</param>
        /// <param name="treatSpacesAsAndOperator">Treat spaces as an AND operator.</param>
        /// <param name="matchNumbers">Match numbers.</param>
        /// <param name="matchCase">Match case.</param>
        /// <param name="matchWholeWord">Match whole word.</param>
        /// <returns>FilterExpression that can be used in filtering.</returns>
        public static FilterExpression CreateFilterFromString<T>(this ICollectionView<T> collectionView, string query, bool treatSpacesAsAndOperator = true, bool matchNumbers = true, bool matchCase = false, bool matchWholeWord = false) where T : class
        {
            // matchNumbers only decides which fields are searched; the typed terms themselves are
            // always treated as text.
            return FilterExpression.FromString(query, collectionView.GetTextFields(matchNumbers), treatSpacesAsAndOperator, matchCase, matchWholeWord);
        }

        /// <summary>
        /// Removes the filter from collection.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <returns>Task object, representing the pending filter removing process.</returns>
        public async static Task RemoveFilterAsync<T>(this ICollectionView<T> collectionView) where T : class
        {
            // The cast picks the FilterExpression overload instead of the string-query or
            // predicate overloads, which would also accept a null literal.
            await collectionView.FilterAsync((FilterExpression)null);
        }
        /// <summary>
        /// Attach the <see cref="ISupportFiltering.FilterChanged"/> event handler.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="handler">The event handler.</param>
        public static void AttachFilterChanged<T>(this ICollectionView<T> collectionView, EventHandler handler) where T : class
        {
            (collectionView as ISupportFiltering).FilterChanged += handler;
        }
        /// <summary>
        /// Detach the <see cref="ISupportFiltering.FilterChanged"/> event handler.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="handler">The event handler.</param>
        public static void DetachFilterChanged<T>(this ICollectionView<T> collectionView, EventHandler handler) where T : class
        {
            (collectionView as ISupportFiltering).FilterChanged -= handler;
        }
        #endregion

        #region Grouping
        /// <summary>
        /// Determines whether given collection can support grouping by given <paramref name="groupPath"/>.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="groupPath">The group path or the name of property.</param>
        /// <returns>True, if grouping is supported. False otherwise.</returns>
        public static bool CanGroup<T>(this ICollectionView<T> collectionView, string groupPath) where T : class
        {
            // A single path becomes a one-element check, so a view may accept it and still reject
            // the same path combined with others.
            return collectionView.CanGroup(new GroupDescription(groupPath));
        }
       
        /// <summary>
        /// Determines whether given collection can support grouping by given set of <see cref="GroupDescription"/>.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="groupDescriptions">The group descriptions.</param>
        /// <returns>True, if grouping is supported. False otherwise.</returns>
        public static bool CanGroup<T>(this ICollectionView<T> collectionView, params GroupDescription[] groupDescriptions) where T : class
        {
            var supportsGrouping = collectionView as ISupportGrouping;
            return supportsGrouping == null ? false : supportsGrouping.CanGroup(groupDescriptions);
        }

        /// <summary>
        /// Gets the group descriptions used by collection.
        /// </summary>
        /// <typeparam name="T">Type of elements of collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <returns>Collection of <see cref="GroupDescription"/> elements.</returns>
        public static IReadOnlyList<GroupDescription> GetGroupDescriptions<T>(this ICollectionView<T> collectionView) where T : class
        {
            return (collectionView as ISupportGrouping)?.GroupDescriptions ?? new GroupDescription[0];
        }
        /// <summary>
        /// Groups the collection using provided fields.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="fields">The fields.</param>
        /// <returns>Task object, representing the pending grouping process.</returns>
        public async static Task GroupAsync<T>(this ICollectionView<T> collectionView, params string[] fields) where T : class
        {
            // Each field becomes one grouping level, in the given order.
            await collectionView.GroupAsync(fields.Select(f => new GroupDescription(f)).ToArray());
        }
        /// <summary>
        /// Groups the collection using provided fields.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="groupPath">The group path or the name of property.</param>
        /// <returns>Task object, representing the pending grouping process.</returns>
        public async static Task GroupAsync<T>(this ICollectionView<T> collectionView, Expression<Func<T, object>> groupPath) where T : class
        {
            await collectionView.GroupAsync(new string[] { groupPath.GetPropertyPath() });
        }
        /// <summary>
        /// Groups the collection using provided set of <see cref="GroupDescription"/>.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="groupDescriptions">The group descriptions.</param>
        /// <returns>Task object, representing the pending grouping process.</returns>
        public async static Task GroupAsync<T>(this ICollectionView<T> collectionView, GroupDescription[] groupDescriptions) where T : class
        {
            if (!collectionView.CanGroup(groupDescriptions))
                throw new NotSupportedException(GROUPING_NOT_SUPPORTED);

            await (collectionView as ISupportGrouping).GroupAsync(groupDescriptions);
        }
        /// <summary>
        /// Attach the <see cref="ISupportGrouping.GroupChanged"/> event handler.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="handler">The event handler.</param>
        public static void AttachGroupChanged<T>(this ICollectionView<T> collectionView, EventHandler handler) where T : class
        {
            // Unlike the sorting and filtering variants, grouping and paging event helpers
            // silently do nothing on a view without the capability.
            var grouping = collectionView as ISupportGrouping;
            if (grouping != null) grouping.GroupChanged += handler;
        }
        /// <summary>
        /// Detach the <see cref="ISupportGrouping.GroupChanged"/> event handler.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="handler">The event handler.</param>
        public static void DetachGroupChanged<T>(this ICollectionView<T> collectionView, EventHandler handler) where T : class
        {
            var grouping = collectionView as ISupportGrouping;
            if (grouping != null) grouping.GroupChanged -= handler;
        }
        #endregion

        #region AsyncLoading
        /// <summary>
        /// Determines whether given collection requires asynchronous loading.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <returns>True, if collection requires async loading. False otherwise.</returns>
        public static bool NeedsLoadAsync<T>(this ICollectionView<T> collectionView) where T : class
        {
            // Only the capability is tested; it does not tell whether any items are still
            // unloaded.
            return collectionView is ISupportAsyncLoading<T>;
        }

        /// <summary>
        /// Asynchronously load all the data from data source.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="fromIndex"></param>
        /// <param name="toIndex"></param>
        /// <param name="cancellationToken">The cancellation token to stop the process.</param>
        /// <returns>Task object, representing the pending async load process.</returns>
        public static Task LoadAsync<T>(this ICollectionView<T> collectionView, int? fromIndex = default(int?), int? toIndex = default(int?), CancellationToken cancellationToken = default(CancellationToken)) where T : class
        {
            // A view without async loading gets an already completed task, so callers can always
            // await this.
            return (collectionView as ISupportAsyncLoading<T>)?.LoadAsync(fromIndex, toIndex, cancellationToken) ?? Task.FromResult(true);
        }

        /// <summary>
        /// Gets the collection of loaded items. Null reference items are items that are not loaded.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <returns>Collection of <see cref="ILoadedItem{T}"/> elements, if any.</returns>
        public static IEnumerable<ILoadedItem<T>> GetLoadedItems<T>(this ICollectionView<T> collectionView) where T : class
        {
            // A view without async loading yields an empty array, so callers can enumerate the
            // result without a null check.
            return (collectionView as ISupportAsyncLoading<T>)?.GetLoadedItems() ?? new ILoadedItem<T>[0];
        }
        #endregion

        #region IncrementalLoading
        /// <summary>
        /// Determines whether given collection can load more items.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <returns>True, if collection has more items to load. False otherwise.</returns>
        public static bool CanLoadMoreItems<T>(this ICollectionView<T> collectionView) where T : class
        {
            // A view without incremental loading reports false, so the load call below throws for
            // it just as it does once every item has been loaded.
            return (collectionView as ISupportIncrementalLoading)?.HasMoreItems ?? false;
        }

        /// <summary>
        /// Asynchronously load more items in the collection.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="count">The number of items to load.</param>
        /// <param name="cancellationToken">The cancellation token to stop the process.</param>
        /// <returns>Task object, representing the pending incremental load process.</returns>
        public async static Task LoadMoreItemsAsync<T>(this ICollectionView<T> collectionView, int? count = default(int?), CancellationToken cancellationToken = default(CancellationToken)) where T : class
        {
            // Reaching the end of the data also fails this check, so callers should test
            // CanLoadMoreItems before each call.
            if (!collectionView.CanLoadMoreItems())
                throw new NotSupportedException(INCREMENTAL_LOADING_NOT_SUPPORTED);

            await (collectionView as ISupportIncrementalLoading).LoadMoreItemsAsync(count, cancellationToken);
        }
        #endregion

        #region Refreshing
        /// <summary>
        /// Determines whether given collection can be refreshed.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <returns>True, if collection can be refreshed. False otherwise.</returns>
        public static bool CanRefresh<T>(this ICollectionView<T> collectionView) where T : class
        {
            // A view without ISupportRefreshing reports false.
            return (collectionView as ISupportRefreshing)?.CanRefresh() ?? false;
        }

        /// <summary>
        /// Asynchronously load data from data source and move to first item in the collection.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <returns>Task object, representing the pending refresh process.</returns>
        public async static Task RefreshAsync<T>(this ICollectionView<T> collectionView) where T : class
        {
            if (!collectionView.CanRefresh<T>())
                throw new NotSupportedException(REFRESHING_NOT_SUPPORTED);
            // No cancellation token is passed on, so this refresh cannot be cancelled.
            await (collectionView as ISupportRefreshing).RefreshAsync(default(CancellationToken));
        }
        #endregion
        
        #region Paging
        /// <summary>
        /// Determines whether given collection supports paging.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <returns>True if collection supports paging. False otherwise.</returns>
        public static bool IsPaginated<T>(this ICollectionView<T> collectionView) where T : class
        {
            // Only the capability is tested; the page size itself is not read.
            return collectionView is ISupportPaging;
        }
        /// <summary>
        /// Gets the value of <see cref="ISupportPaging.PageSize"/> and returns -1 if the <paramref name="collectionView"/> doesn't support <see cref="ISupportPaging.PageSize"/>.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <returns>The page size of the collection view if it supports paging. Otherwise returns -1.</returns>
        public static int GetPageSize<T>(this ICollectionView<T> collectionView) where T : class
        {
            // -1 marks a view without paging.
            return (collectionView as ISupportPaging)?.PageSize ?? -1;
        }
        /// <summary>
        /// Sets the value of <see cref="ISupportPaging.PageSize"/> if it's <paramref name="collectionView"/> supports <see cref="ISupportPaging.PageSize"/>.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="pageSize">The value for <see cref="ISupportPaging.PageSize"/>.</param>
        public static void SetPageSize<T>(this ICollectionView<T> collectionView, int pageSize) where T : class
        {
            var paging = collectionView as ISupportPaging;
            // On a view without paging the new size is dropped silently.
            if (paging != null) paging.PageSize = pageSize;
        }
        /// <summary>
        /// Gets number of pages if the collection supports paging.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <returns>Returns the count of pages if the collection supports paging. Otherwise returns 0.</returns>
        public static int GetPagesCount<T>(this ICollectionView<T> collectionView) where T : class
        {
            // Rounds up, so 25 items with a page size of 10 give 3 pages. A view without paging
            // gives 0 / -1, which is -0 and casts to 0.
            return (int)Math.Ceiling(collectionView.GetTotalCount() / (double)collectionView.GetPageSize());
        }
        /// <summary>
        /// Gets current index of page if the collection supports paging.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <returns>Returns the current index of page if collection supports paging. Otherwise returns 0.</returns>
        public static int GetCurrentPage<T>(this ICollectionView<T> collectionView) where T : class
        {
            // A view without paging reports page index 0.
            return (collectionView as ISupportPaging)?.CurrentPage ?? 0;
        }
        /// <summary>
        /// Gets the totalCount if the collection supports paging.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <returns>Returns the totalCount if collection supports paging. Otherwise returns 0.</returns>
        public static int GetTotalCount<T>(this ICollectionView<T> collectionView) where T : class
        {
            return (collectionView as ISupportPaging)?.TotalCount ?? 0;
        }
        /// <summary>
        /// Moves the collection to the specific page.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="pageIndex">The page index.</param>
        /// <param name="cancellationToken">The cancellation token to stop the process.</param>
        /// <returns>Task object, representing the pending page move process.</returns>
        public async static Task MoveToPageAsync<T>(this ICollectionView<T> collectionView, int pageIndex, CancellationToken cancellationToken) where T : class
        {            
            var paging = collectionView as ISupportPaging;
            // On a view without paging the task completes at once and does not move.
            if (paging != null)
                await paging.MoveToPageAsync(pageIndex, cancellationToken);
        }
        
        /// <summary>
        /// Attach the <see cref="ISupportPaging.PageChanged"/> event handler.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="handler">The event handler.</param>
        public static void AttachPageChanged<T>(this ICollectionView<T> collectionView, EventHandler handler) where T : class
        {
            var paging = collectionView as ISupportPaging;
            if (paging != null) paging.PageChanged += handler;
        }
        /// <summary>
        /// Detach the <see cref="ISupportPaging.PageChanged"/> event handler.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="handler">The event handler.</param>
        public static void DetachPageChanged<T>(this ICollectionView<T> collectionView, EventHandler handler) where T : class
        {
            var paging = collectionView as ISupportPaging;
            if (paging != null) paging.PageChanged -= handler;
        }
        #endregion

        #region Editing
        /// <summary>
        /// Determines whether given collection can insert given item at given index position.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="index">The position for new element.</param>
        /// <returns></returns>
        public static bool CanInsert<T>(this ICollectionView<T> collectionView, int index) where T : class
        {
            var supportsEditing = collectionView as ISupportEditing;
            // Views that do not implement ISupportEditing report false rather than throwing.
            return supportsEditing == null ? false : supportsEditing.CanInsert(index);
        }
        /// <summary>
        /// Determines whether given collection can remove an item at given index position.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="index">The position of item to remove.</param>
        /// <returns></returns>
        public static bool CanRemove<T>(this ICollectionView<T> collectionView, int index) where T : class
        {
            var supportsEditing = collectionView as ISupportEditing;
            return supportsEditing == null ? false : supportsEditing.CanRemove(index);
        }
        /// <summary>
        /// Determines whether given collection can replace an item at given index position.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="index">The position of item to replace.</param>
        /// <returns></returns>
        public static bool CanReplace<T>(this ICollectionView<T> collectionView, int index) where T : class
        {
            var supportsEditing = collectionView as ISupportEditing;
            return supportsEditing == null ? false : supportsEditing.CanReplace(index);
        }
        /// <summary>
        /// Determines whether given collection can move an item at given index position.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="fromIndex">The old position of item to move.</param>
        /// <param name="toIndex">The new position for item move.</param>
        /// <returns></returns>
        public static bool CanMove<T>(this ICollectionView<T> collectionView, int fromIndex, int toIndex) where T : class
        {
            var supportsEditing = collectionView as ISupportEditing;
            return supportsEditing == null ? false : supportsEditing.CanMove(fromIndex, toIndex);
        }
        /// <summary>
        /// Adds the specified item to collection.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="item">The element to add.</param>
        /// <returns>Task object, representing the pending add operation.</returns>
        public static async Task<int> AddAsync<T>(this ICollectionView<T> collectionView, T item) where T : class
        {
            // Appends at the current Count; the returned index comes from the view and may differ
            // once sorting or grouping places the item.
            var supportsEditing = collectionView as ISupportEditing;
            var newItemIndex = await supportsEditing.InsertAsync(collectionView.Count, item);
            return newItemIndex;
        }
        /// <summary>
        /// Inserts the specified item on given index in collection.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="index">The index position.</param>
        /// <param name="item">The element to insert.</param>
        /// <returns>Task object, representing the pending insert operation.</returns>
        public static async Task<int> InsertAsync<T>(this ICollectionView<T> collectionView, int index, T item) where T : class
        {
            // No capability check is made before the call; the view must implement
            // ISupportEditing.
            var supportsEditing = collectionView as ISupportEditing;
            var newItemIndex = await supportsEditing.InsertAsync(index, item);
            return newItemIndex;
        }
        /// <summary>
        /// Removes an item at a given index.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="index">Index of element to remove.</param>
        /// 
        /// <returns>Task object, representing the pending remove operation.</returns>
        public static async Task RemoveAsync<T>(this ICollectionView<T> collectionView, int index) where T : class
        {
            var supportsEditing = collectionView as ISupportEditing;
            await supportsEditing.RemoveAsync(index);
        }
        /// <summary>
        /// Replaces an existent item at a given index position with another item.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="index">Index of element to replace.</param>
        /// <param name="item">New item of element.</param>
        /// <returns>Task object, representing the pending replace operation.</returns>
        public static async Task ReplaceAsync<T>(this ICollectionView<T> collectionView, int index, T item) where T : class
        {
            var supportsEditing = collectionView as ISupportEditing;
            await supportsEditing.ReplaceAsync(index, item);
        }
        /// <summary>
        /// Moves an item from an index position to another position.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="collectionView">The collection view.</param>
        /// <param name="fromIndex">Index of element to move.</param>
        /// <param name="toIndex">The new index for element.</param>
        /// <returns></returns>
        public static async Task MoveAsync<T>(this ICollectionView<T> collectionView, int fromIndex, int toIndex) where T : class
        {
            var supportsEditing = collectionView as ISupportEditing;
            await supportsEditing.MoveAsync(fromIndex, toIndex);
        }
        #endregion

        /// <summary>
        /// Wraps given collection as a <see cref="ICollectionView{T}"/> object.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="source">The source collection.</param>
        /// <returns>Object implementing <see cref="ICollectionView{T}"/>.</returns>
        public static ICollectionView<T> ToCollectionView<T>(this IEnumerable source) where T : class
        {
            // Items are cast to T through the non-generic source, so the source must actually hold
            // T instances.
            return new C1WrapCollectionView<T>(source);
        }

        /// <summary>
        /// Wraps given collection as a <see cref="ICollectionView{T}"/> object.
        /// </summary>
        /// <typeparam name="T">Type of elements of the collection.</typeparam>
        /// <param name="source">The source collection.</param>
        /// <returns>Object implementing <see cref="ICollectionView{T}"/>.</returns>
        public static ICollectionView<T> ToCollectionView<T>(this IEnumerable<T> source) where T : class
        {
            // The cast picks the non-generic wrapper constructor, so both overloads build the same
            // kind of view.
            return new C1WrapCollectionView<T>((IEnumerable)source);
        }
    }
}
