using C1.Core;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// Provides convenience extension methods for <see cref="IDataCollection{T}"/> interface.
    /// </summary>
    public static class IDataCollectionEx
    {
        #region Sorting text constants
        /// <summary>
        /// These messages are the texts of the NotSupportedException thrown when a collection
        /// refuses the matching operation.
        /// </summary>
        static string SORTING_NOT_SUPPORTED = "This data collection doesn't support sorting";
        static string FILTERING_NOT_SUPPORTED = "This data collection doesn't support filtering";
        static string GROUPING_NOT_SUPPORTED = "This data collection doesn't support grouping";
        static string INCREMENTAL_LOADING_NOT_SUPPORTED = "This data collection doesn't support incremental loading";
        static string REFRESHING_NOT_SUPPORTED = "This data collection doesn't support refreshing";
        static string INSERT_NOT_SUPPORTED = "This data collection doesn't support inserting items";
        static string REMOVE_NOT_SUPPORTED = "This data collection doesn't support removing items";
        static string REPLACE_NOT_SUPPORTED = "This data collection doesn't support replacing items";
        static string MOVE_NOT_SUPPORTED = "This data collection doesn't support moving items";
        #endregion

        #region Method Extensions

        #region ** sorting

        /// <summary>
        /// Returns a value that indicates if the <see cref="IDataCollection{T}"/> supports sorting through the 
        /// specified property path.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="sortPath">The path of the property that sorting will be performed on.</param>
        /// <returns></returns>
        public static bool CanSort<T>(this IDataCollection<T> dataCollection, string sortPath) where T : class
        {
            return CanSort(dataCollection, new SortDescription(sortPath));
        }

        /// <summary>
        /// Returns a value that indicates if the <see cref="IDataCollection{T}"/> supports sorting through the 
        /// specified property path and <see cref="SortDirection"/> values.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="sortPath">The path of the property that sorting will be performed on.</param>
        /// <param name="direction">The direction the sort will be applied on.</param>
        /// <returns></returns>
        public static bool CanSort<T>(this IDataCollection<T> dataCollection, string sortPath, SortDirection direction) where T : class
        {
            return CanSort(dataCollection, new SortDescription(sortPath, direction));
        }

        /// <summary>
        /// Returns a value that indicates if the <see cref="IDataCollection{T}"/> supports sorting through the 
        /// specified sorting description path.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="sortDescriptions">Criteria for sorting.</param>
        /// <returns></returns>
        public static bool CanSort<T>(this IDataCollection<T> dataCollection, params SortDescription[] sortDescriptions) where T : class
        {
            // False when the interface is absent. Otherwise the collection decides, possibly for
            // each description.
            return (dataCollection is ISupportSorting ds) && ds.CanSort(sortDescriptions);
        }

        /// <summary>
        /// Gets the list of <see cref="SortDescription"/> objects that are currently active and describe how the data collections are sorted.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <returns></returns>
        public static IReadOnlyList<SortDescription> GetSortDescriptions<T>(this IDataCollection<T> dataCollection) where T : class
        {
            // Collections without sorting give an empty array instead of null, so callers can
            // enumerate the result directly.
            return (dataCollection as ISupportSorting)?.SortDescriptions ?? new SortDescription[0];
        }

        /// <summary>
        /// Applies sorting to the data collection based on specified property path and <see cref="SortDirection"/> values.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="sortPath">The path of the property that sorting will be performed on.</param>
        /// <param name="sortDirection">The direction the sort will be applied on.</param>
        /// <returns></returns>
        public static async Task SortAsync<T>(this IDataCollection<T> dataCollection, string sortPath, SortDirection sortDirection = SortDirection.Ascending) where T : class
        {
            await SortAsync(dataCollection, new SortDescription(sortPath, sortDirection));
        }

        /// <summary>
        /// Applies sorting to the data collection based on specified property path (as a lambda expression) and <see cref="SortDirection"/> values.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="sortPath">The path of the property that sorting will be performed on.</param>
        /// <param name="sortDirection">The direction the sort will be applied on.</param>
        /// <returns></returns>
        public static async Task SortAsync<T>(this IDataCollection<T> dataCollection, Expression<System.Func<T, object>> sortPath, SortDirection sortDirection = SortDirection.Ascending) where T : class
        {
            // The lambda is reduced to a property path string, so only member-access lambdas are
            // meaningful here.
            await SortAsync(dataCollection, ExpressionEx.GetPropertyPath(sortPath), sortDirection);
        }

        /// <summary>
        /// Applies sorting to the data collection based on specified sort descriptions which 
        /// represent list of property paths and their sorting comparison functions.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="sortDescriptions">Criteria for sorting.</param>
        /// <returns></returns>
        public static Task SortAsync<T>(this IDataCollection<T> dataCollection, params SortDescription[] sortDescriptions) where T : class
        {
            return SortAsync(dataCollection, sortDescriptions, CancellationToken.None);
        }

        /// <summary>
        /// Applies sorting to the data collection based on specified sort descriptions which 
        /// represent list of property paths and their sorting comparison functions.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="sortDescriptions">Criteria for sorting.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns></returns>
        public static async Task SortAsync<T>(this IDataCollection<T> dataCollection, SortDescription[] sortDescriptions, CancellationToken cancellationToken = default) where T : class
        {
            // An unsupported sort throws NotSupportedException before the collection is touched.
            if (!dataCollection.CanSort(sortDescriptions))
            {
                throw new System.NotSupportedException(SORTING_NOT_SUPPORTED);
            }

            if (dataCollection is ISupportSorting sortDataCollection)
            {
                await sortDataCollection.SortAsync(sortDescriptions, cancellationToken);
            }
        }

        /// <summary>
        /// Attaches a handler for the <see cref="ISupportSorting.SortChanged"/> event if supported.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="handler">The event handler to attach.</param>
        public static void AttachSortChanged<T>(this IDataCollection<T> dataCollection, System.EventHandler handler) where T : class
        {
            // Collections without sorting ignore the subscription, so the handler is never raised.
            if (dataCollection is ISupportSorting s)
            {
                s.SortChanged += handler;
            }
        }

        /// <summary>
        /// Detaches a handler from the <see cref="ISupportSorting.SortChanged"/> event if supported.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="handler">The event handler to detach.</param>
        public static void DetachSortChanged<T>(this IDataCollection<T> dataCollection, System.EventHandler handler) where T : class
        {
            if (dataCollection is ISupportSorting s)
            {
                s.SortChanged -= handler;
            }
        }
        #endregion

        #region ** filtering

        /// <summary>
        /// Returns a value that indicates if the <see cref="IDataCollection{T}"/> supports the specified filter expression.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="filterExpression">Determines the criteria for filtering.</param>
        /// <returns></returns>
        public static bool CanFilter<T>(this IDataCollection<T> dataCollection, FilterExpression filterExpression) where T : class
        {
            // Collections without the filtering interface always report false.
            return (dataCollection is ISupportFiltering f) && f.CanFilter(filterExpression);
        }

        /// <summary>
        /// Gets the <see cref="FilterExpression"/> that is currently active and describe how the data collections are filtered.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <returns></returns>
        public static FilterExpression GetFilterExpression<T>(this IDataCollection<T> dataCollection) where T : class
        {
            // Null means either that there is no active filter or that the collection does not
            // filter.
            return (dataCollection as ISupportFiltering)?.FilterExpression;
        }

        /// <summary>
        /// Filters the data collection based on a specified filter path (as a lambda expression), parameters of the means of comparison and 
        /// the value to filter on.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="filterPath">The path of the property that filtering will be performed on.</param>
        /// <param name="filterOperation">The comparison operator used in a filter.</param>
        /// <param name="value">The value of the filter.</param>
        /// <returns></returns>
        public static async Task FilterAsync<T>(this IDataCollection<T> dataCollection, Expression<System.Func<T, object>> filterPath, FilterOperation filterOperation, object value) where T : class
        {
            await FilterAsync(dataCollection, ExpressionEx.GetPropertyPath(filterPath), filterOperation, value);
        }

        /// <summary>
        /// Filters the data collection based on a specified filter path, parameters of the means of comparison and 
        /// the value to filter on.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="filterPath">The path of the property that filtering will be performed on.</param>
        /// <param name="filterOperation">The comparison operator used in a filter.</param>
        /// <param name="value">The value of the filter.</param>
        /// <returns></returns>
        public static async Task FilterAsync<T>(this IDataCollection<T> dataCollection, string filterPath, FilterOperation filterOperation, object value) where T : class
        {
            await FilterAsync(dataCollection, new FilterOperationExpression(filterPath, filterOperation, value));
        }

        /// <summary>
        /// Filters the data collection based on a specified query and other optional settings.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="query">(Optional) The words that should match items in the result set.</param>
        /// <param name="treatSpacesAsAndOperator">Indicates whether the query words are joined with And or Or operator.</param>
        /// <param name="matchNumbers">Indicates whether numbers are included in the matching of query words.</param>
        /// <param name="matchCase">Indicates whether the query words are matched case-sensitively.</param>
        /// <param name="matchWholeWord">Indicates whether query words are matched as whole words.</param>
        /// <returns></returns>
        public static async Task FilterAsync<T>(this IDataCollection<T> dataCollection, string query, bool treatSpacesAsAndOperator = true, bool matchNumbers = true, bool matchCase = false, bool matchWholeWord = false) where T : class
        {
            // The query is turned into an expression against the current text fields at call time.
            await FilterAsync(dataCollection, dataCollection.CreateFilterFromString(query, treatSpacesAsAndOperator, matchNumbers, matchCase, matchWholeWord));
        }

        /// <summary>
        /// Filters the data collection based on a specified predicate function.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="predicate">A function that accepts an item.</param>
        /// <returns></returns>
        public static async Task FilterAsync<T>(this IDataCollection<T> dataCollection, System.Func<object, bool> predicate) where T : class
        {
            await FilterAsync(dataCollection, new FilterPredicateExpression(predicate));
        }

        /// <summary>
        /// Filters the data collection based on a specified <see cref="FilterExpression"/>.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="filterExpression">Determines the criteria for filtering.</param>
        /// <returns></returns>
        public static Task FilterAsync<T>(this IDataCollection<T> dataCollection, FilterExpression filterExpression) where T : class
        {
            return FilterAsync(dataCollection, filterExpression, CancellationToken.None);
        }

        /// <summary>
        /// Filters the data collection based on a specified <see cref="FilterExpression"/>.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="filterExpression">Determines the criteria for filtering.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns></returns>
        public static async Task FilterAsync<T>(this IDataCollection<T> dataCollection, FilterExpression filterExpression, CancellationToken cancellationToken = default) where T : class
        {
            // The check happens before the call, so an unsupported expression throws and never
            // reaches the collection.
            if (!dataCollection.CanFilter(filterExpression))
            {
                throw new System.NotSupportedException(FILTERING_NOT_SUPPORTED);
            }

            if (dataCollection is ISupportFiltering fc)
            {
                await fc.FilterAsync(filterExpression, cancellationToken);
            }
        }

        /// <summary>
        /// Gets the text fields that curently could be filtered as a <see cref="String"/> type.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="includeNumbers">Indicates whether numbers are included in the matching of query words.</param>
        /// <returns></returns>
        public static IEnumerable<string> GetTextFields<T>(this IDataCollection<T> dataCollection, bool includeNumbers = true) where T : class
        {
            var type = dataCollection.GetItemType();
            // For primitive item types there are no properties to match. The empty path stands for
            // the item value itself.
            if (TypeEx.DataTypeIsPrimitive(type))
            {
                // && binds tighter than ||, so strings are always included and numbers only when
                // includeNumbers is true.
                if (type == typeof(string) || type.IsNumeric() && includeNumbers)
                {
                    yield return "";
                }
            }
            else
            {
                // Only public instance properties are considered, because that is the default of
                // GetProperties.
                var properties = type.GetProperties();
                foreach (var p in properties)
                {
                    // Nullable wrappers are stripped, so an int? property counts as numeric.
                    var t = TypeEx.GetNonNullableType(p.PropertyType);
                    if (t == typeof(string) || t.IsNumeric() && includeNumbers)
                    {
                        yield return p.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Creates a text filter <see cref="FilterExpression"/> based on a specified options.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="query">(Optional) The words that should match items in the result set.</param>
        /// <param name="treatSpacesAsAndOperator">Indicates whether the query words are joined with And or Or operator.</param>
        /// <param name="matchNumbers">Indicates whether numbers are included in the matching of query words.</param>
        /// <param name="matchCase">Indicates whether the query words are matched case-sensitively.</param>
        /// <param name="matchWholeWord">Indicates whether query words are matched as whole words.</param>
        /// <returns></returns>
        public static FilterExpression CreateFilterFromString<T>(this IDataCollection<T> dataCollection, string query, bool treatSpacesAsAndOperator = true, bool matchNumbers = true, bool matchCase = false, bool matchWholeWord = false) where T : class
        {
            // With matchNumbers false, numeric fields are left out, so number words in the query
            // can only match string fields.
            var fields = dataCollection.GetTextFields(matchNumbers);
            return FilterExpression.FromString(query, fields, treatSpacesAsAndOperator, matchCase, matchWholeWord);
        }

        /// <summary>
        /// Removes filtering from the data collection.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <returns></returns>
        public static async Task RemoveFilterAsync<T>(this IDataCollection<T> dataCollection) where T : class
        {
            // A null filter expression is passed through the normal path, so the collection must
            // also report that it can filter on null. If it does not, removing the filter throws
            // NotSupportedException.
            await FilterAsync(dataCollection, default(FilterExpression));
        }

        /// <summary>
        /// Attaches a handler for the <see cref="ISupportFiltering.FilterChanged"/> event if supported.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="handler">The event handler to attach.</param>
        public static void AttachFilterChanged<T>(this IDataCollection<T> dataCollection, System.EventHandler handler) where T : class
        {
            // Collections without filtering ignore the subscription.
            if (dataCollection is ISupportFiltering f)
            {
                f.FilterChanged += handler;
            }
        }

        /// <summary>
        /// Detaches a handler from the <see cref="ISupportFiltering.FilterChanged"/> event if supported.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="handler">The event handler to detach.</param>
        public static void DetachFilterChanged<T>(this IDataCollection<T> dataCollection, System.EventHandler handler) where T : class
        {
            if (dataCollection is ISupportFiltering f)
            {
                f.FilterChanged -= handler;
            }
        }

        /// <summary>
        /// Creates a predicate delegate for the specified filter expression.
        /// </summary>
        /// <remarks>
        /// A <see cref="System.Func{object, Boolean}"/> delegate or predicate is a simple function that 
        /// takes an item object and then returns true (if criteria matches) or false (otherwise).
        /// </remarks>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="filterExpression">Determines the criteria for filtering.</param>
        /// <returns></returns>
        public static System.Func<object, int, bool> CreatePredicate<T>(this IDataCollection<T> dataCollection, FilterExpression filterExpression, C1FilterDataCollection<T>.FilterCache cache = null) where T : class
        {
            // Predicates are built from the runtime item type, not from T. The optional cache is
            // passed on as it is.
            return C1FilterDataCollection<T>.CreatePredicate(filterExpression, dataCollection.GetItemType(), cache);
        }
        #endregion

        #region ** grouping

        /// <summary>
        /// Returns a value that indicates if the <see cref="IDataCollection{T}"/> supports grouping
        /// through the specified property path.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="groupPath">The path of the property that grouping will be performed on.</param>
        /// <returns></returns>
        public static bool CanGroup<T>(this IDataCollection<T> dataCollection, string groupPath) where T : class
        {
            return CanGroup(dataCollection, new GroupDescription(groupPath));
        }

        /// <summary>
        /// Returns a value that indicates if the <see cref="IDataCollection{T}"/> supports grouping through the 
        /// specified property path (expressed as lambda)
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="groupDescriptions">Criteria for grouping.</param>
        /// <returns></returns>
        public static bool CanGroup<T>(this IDataCollection<T> dataCollection, params GroupDescription[] groupDescriptions) where T : class
        {
            return dataCollection is ISupportGrouping g && g.CanGroup(groupDescriptions);
        }

        /// <summary>
        /// Gets the list of <see cref="GroupDescription"/> objects that are currently active and describe how the data collections are grouped.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <returns></returns>
        public static IReadOnlyList<GroupDescription> GetGroupDescriptions<T>(this IDataCollection<T> dataCollection) where T : class
        {
            // Collections without grouping give an empty array instead of null.
            return (dataCollection as ISupportGrouping)?.GroupDescriptions ?? new GroupDescription[0];
        }

        /// <summary>
        /// Applies grouping to the data collection based on specified property paths.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="fields">The paths of the properties that grouping will be performed on.</param>
        /// <returns></returns>
        public static async Task GroupAsync<T>(this IDataCollection<T> dataCollection, params string[] fields) where T : class
        {
            // Each field becomes a grouping level in the order given.
            await GroupAsync(dataCollection, fields.Select(f => new GroupDescription(f)).ToArray());
        }

        /// <summary>
        /// Applies grouping to the data collection based on specified property path (as a lambda expression).
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="groupPath">The path of the property that grouping will be performed on.</param>
        /// <returns></returns>
        public static async Task GroupAsync<T>(this IDataCollection<T> dataCollection, Expression<System.Func<T, object>> groupPath) where T : class
        {
            await GroupAsync(dataCollection, new[] { ExpressionEx.GetPropertyPath(groupPath) });
        }

        /// <summary>
        /// Applies grouping to the data collection based on specified group descriptions which 
        /// represent list of property paths and their grouping comparison functions.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="groupDescriptions">Criteria for grouping.</param>
        /// <returns></returns>
        public static Task GroupAsync<T>(this IDataCollection<T> dataCollection, GroupDescription[] groupDescriptions) where T : class
        {
            return GroupAsync(dataCollection, groupDescriptions, CancellationToken.None);
        }

        /// <summary>
        /// Applies grouping to the data collection based on specified group descriptions which 
        /// represent list of property paths and their grouping comparison functions.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="groupDescriptions">Criteria for grouping.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns></returns>
        public static async Task GroupAsync<T>(this IDataCollection<T> dataCollection, GroupDescription[] groupDescriptions, CancellationToken cancellationToken = default) where T : class
        {
            // Grouping that the collection rejects throws before anything is changed.
            if (!dataCollection.CanGroup(groupDescriptions))
            {
                throw new System.NotSupportedException(GROUPING_NOT_SUPPORTED);
            }

            if (dataCollection is ISupportGrouping groupDataCollection)
            {
                await groupDataCollection.GroupAsync(groupDescriptions, cancellationToken);
            }
        }

        /// <summary>
        /// Attaches a handler for the <see cref="ISupportGrouping.GroupChanged"/> event if supported.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="handler">The event handler to attach.</param>
        public static void AttachGroupChanged<T>(this IDataCollection<T> dataCollection, System.EventHandler handler) where T : class
        {
            // Collections without grouping ignore the subscription.
            if (dataCollection is ISupportGrouping s)
            {
                s.GroupChanged += handler;
            }
        }

        /// <summary>
        /// Detaches a handler from the <see cref="ISupportGrouping.GroupChanged"/> event if supported.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="handler">The event handler to detach.</param>
        public static void DetachGroupChanged<T>(this IDataCollection<T> dataCollection, System.EventHandler handler) where T : class
        {
            if (dataCollection is ISupportGrouping s)
            {
                s.GroupChanged -= handler;
            }
        }
        #endregion
        #region ** loading

        /// <summary>
        /// Determines whether this <see cref="IDataCollection{T}"/> supports virtualization.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <returns></returns>
        public static bool IsVirtualizing<T>(this IDataCollection<T> dataCollection) where T : class
        {
            return dataCollection is ISupportVirtualization v && v.IsVirtualizing;
        }

        /// <summary>
        /// Returns the <see cref="ConnectionState"/> value at the current time.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <returns></returns>
        public static ConnectionState GetConnectionState<T>(this IDataCollection<T> dataCollection) where T : class
        {
            // Collections without connection support are treated as always connected.
            return (dataCollection as ISupportConnection)?.ConnectionState ?? ConnectionState.Connected;
        }

        /// <summary>
        /// Connects this data source.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns></returns>
        public static Task ConnectAsync<T>(this IDataCollection<T> dataCollection, CancellationToken cancellationToken = default) where T : class
        {
            // Collections without connection support complete immediately, as if already
            // connected.
            return (dataCollection as ISupportConnection)?.ConnectAsync(cancellationToken) ?? Task.FromResult(true);
        }

        /// <summary>
        /// Disconnects this data source.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns></returns>
        public static Task DisconnectAsync<T>(this IDataCollection<T> dataCollection, CancellationToken cancellationToken = default) where T : class
        {
            // Collections without connection support complete immediately without doing anything.
            return (dataCollection as ISupportConnection)?.DisconnectAsync(cancellationToken) ?? Task.FromResult(true);
        }

        /// <summary>
        /// Determines whether the loading of data need to be performed asynchronously.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <returns></returns>
        public static bool NeedsLoadAsync<T>(this IDataCollection<T> dataCollection) where T : class
        {
            // This only tests for the interface. The flag does not depend on any current state.
            return dataCollection is ISupportAsyncLoading<T>;
        }

        /// <summary>
        /// Asynchronous loading data into items.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="fromIndex">The zero-based index of the first item from the data source to be loaded.</param>
        /// <param name="toIndex">The zero-based index of the last item from the data source to be loaded.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns></returns>
        public static Task LoadAsync<T>(this IDataCollection<T> dataCollection, int? fromIndex = null, int? toIndex = null, CancellationToken cancellationToken = default) where T : class
        {
            // Without async loading the task completes immediately, because items are already
            // reachable through the indexer.
            return (dataCollection as ISupportAsyncLoading<T>)?.LoadAsync(fromIndex, toIndex, cancellationToken) ?? Task.FromResult(true);
        }

        /// <summary>
        /// Gets the list of loaded items occurring in the specified range, and returns an empty list of loaded items if the <see cref="IDataCollection{T}"/> does not support items is not loaded.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="fromIndex">The zero-based index of the first item to retrieve.</param>
        /// <param name="toIndex">The zero-based index of the last item to retrieve.</param>
        /// <returns></returns>
        public static IEnumerable<ILoadedItem<T>> GetLoadedItems<T>(this IDataCollection<T> dataCollection, int? fromIndex = null, int? toIndex = null) where T : class
        {
            // Async-loading collections answer from their own store of loaded items. Only other
            // collections are read item by item through the indexer below.
            if (dataCollection is ISupportAsyncLoading<T> s)
            {
                // An async loader that returns null is turned into an empty array, so callers can
                // always enumerate the result.
                return s.GetLoadedItems(fromIndex, toIndex) ?? new ILoadedItem<T>[0];
            }

            // if not loaded asynchronously gets items individually
            var fromInd = fromIndex ?? 0;
            // toIndex is inclusive, so one is added to make an exclusive end. With no toIndex the
            // end is Count, which covers every item from fromInd onward.
            var toInd = toIndex.HasValue ? toIndex + 1 : dataCollection.Count;
            // The count stays nullable here because toIndex + 1 lifts to int?. It always has a
            // value by this point, since a null toIndex is replaced by Count.
            var count = toInd - fromInd;
            // The range is read lazily, so each indexer call happens only when the result is
            // enumerated and sees the collection as it is at that moment. With fromIndex 2 and
            // toIndex 5 it yields four items, for indexes 2, 3, 4 and 5.
            return Enumerable.Range(fromInd, count.Value).Select(index => new LoadedItem<T>(index, dataCollection[index]));
        }

        /// <summary>
        /// Returns a value indicating whether more items are available from the collection.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <returns></returns>
        public static bool CanLoadMoreItems<T>(this IDataCollection<T> dataCollection) where T : class
        {
            // Collections without incremental loading report false.
            return (dataCollection as ISupportIncrementalLoading)?.HasMoreItems ?? false;
        }

        /// <summary>
        /// Loads more items.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="count">The maximum number of items that are returned.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns></returns>
        public static async Task LoadMoreItemsAsync<T>(this IDataCollection<T> dataCollection, int? count = null, CancellationToken cancellationToken = default) where T : class
        {
            // Support is judged from HasMoreItems, so a collection that supports incremental
            // loading but has nothing left to load also throws NotSupportedException.
            if (!dataCollection.CanLoadMoreItems())
            {
                throw new System.NotSupportedException(INCREMENTAL_LOADING_NOT_SUPPORTED);
            }

            if (dataCollection is ISupportIncrementalLoading incrementalDataCollection)
            {
                await incrementalDataCollection.LoadMoreItemsAsync(count, cancellationToken);
            }
        }

        /// <summary>
        /// Determines whether the <see cref="IDataCollection{T}"/> can be refreshed.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <returns><b>True</b> if the <see cref="IDataCollection{T}"/> can be refreshed; otherwise, <b>false</b>.</returns>
        public static bool CanRefresh<T>(this IDataCollection<T> dataCollection) where T : class
        {
            // Both the interface and the collection's own current answer are required.
            return dataCollection is ISupportRefreshing r && r.CanRefresh();
        }

        /// <summary>
        /// Refreshes this <see cref="IDataCollection{T}"/> from the real source.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <returns></returns>
        public static async Task RefreshAsync<T>(this IDataCollection<T> dataCollection) where T : class
        {
            if (!dataCollection.CanRefresh())
            {
                throw new System.NotSupportedException(REFRESHING_NOT_SUPPORTED);
            }

            if (dataCollection is ISupportRefreshing refreshDataCollection)
            {
                // The refresh is started with a default, non-cancelable token.
                await refreshDataCollection.RefreshAsync(default);
            }
        }
        #endregion

        #region ** paging

        /// <summary>
        /// Determines whether the <see cref="IDataCollection{T}"/> is using paged data.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <returns></returns>
        public static bool IsPaginated<T>(this IDataCollection<T> dataCollection) where T : class
        {
            // Implementing the paging interface is enough to count as paged, whatever the page
            // size is.
            return dataCollection is ISupportPaging;
        }

        /// <summary>
        /// Gets the number of items per page used.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <returns></returns>
        public static int GetPageSize<T>(this IDataCollection<T> dataCollection) where T : class
        {
            // A value of -1 means the collection does not page. It is never a real page size.
            return (dataCollection as ISupportPaging)?.PageSize ?? -1;
        }

        /// <summary>
        /// Sets the number of items per page.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="pageSize">The size of the page.</param>
        public static void SetPageSize<T>(this IDataCollection<T> dataCollection, int pageSize) where T : class
        {
            // Collections without paging ignore the call silently instead of throwing.
            if (dataCollection is ISupportPaging p)
            {
                p.PageSize = pageSize;
            }
        }

        /// <summary>
        /// Gets the total number of pages.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <returns></returns>
        public static int GetPagesCount<T>(this IDataCollection<T> dataCollection) where T : class
        {
            // With 45 total items and a page size of 10 this gives ceiling(4.5) = 5 pages. For a
            // collection without paging, TotalCount falls back to 0 and PageSize to -1, so the
            // result is 0.
            return (int)System.Math.Ceiling((double)dataCollection.GetTotalCount() / dataCollection.GetPageSize());
        }

        /// <summary>
        /// Gets zero-based index of the current active page.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <returns></returns>
        public static int GetCurrentPage<T>(this IDataCollection<T> dataCollection) where T : class
        {
            // Collections without paging always report page 0.
            return (dataCollection as ISupportPaging)?.CurrentPage ?? 0;
        }

        /// <summary>
        /// Gets total number of items in the source collection.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <returns></returns>
        public static int GetTotalCount<T>(this IDataCollection<T> dataCollection) where T : class
        {
            // Collections without paging report 0 here, not their Count.
            return (dataCollection as ISupportPaging)?.TotalCount ?? 0;
        }

        /// <summary>
        /// Moves to specific page.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="pageIndex">The zero-based index of the page to move to.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns></returns>
        public static async Task MoveToPageAsync<T>(this IDataCollection<T> dataCollection, int pageIndex, CancellationToken cancellationToken) where T : class
        {
            // Collections without paging complete without moving, and no exception is raised.
            if (dataCollection is ISupportPaging p)
            {
                await p.MoveToPageAsync(pageIndex, cancellationToken);
            }
        }

        /// <summary>
        /// Attaches a handler for the <see cref="ISupportPaging.PageChanged"/> event if supported.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="handler">The event handler to attach.</param>
        public static void AttachPageChanged<T>(this IDataCollection<T> dataCollection, System.EventHandler handler) where T : class
        {
            // Collections without paging ignore the subscription.
            if (dataCollection is ISupportPaging p)
            {
                p.PageChanged += handler;
            }
        }

        /// <summary>
        /// Detaches a handler from the <see cref="ISupportPaging.PageChanged"/> event if supported.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="handler">The event handler to detach.</param>
        public static void DetachPageChanged<T>(this IDataCollection<T> dataCollection, System.EventHandler handler) where T : class
        {
            if (dataCollection is ISupportPaging p)
            {
                p.PageChanged -= handler;
            }
        }

        /// <summary>
        /// Creates an empty item of type <see cref="T"/>.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <returns></returns>
        public static T CreateNewItem<T>(this IDataCollection<T> dataCollection) where T : class
        {
            // The collection's own factory is preferred. A null result from it, or the lack of a
            // factory, falls back to creating an instance of the item type.
            T item = (dataCollection is ISupportCreateNewItem<T> s) ? s.CreateNewItem() : default;
            // The item type comes from GetItemType, so the new instance may be of a type derived
            // from T. The cast fails if it is not a T.
            return item ?? (T)dataCollection.GetItemType().New();
        }
        #endregion

        #region ** editing
        #region * insert
        /// <summary>
        /// Returns a value that indicates whether an item can be inserted.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="index">The zero-based index at which the item should be inserted.</param>
        /// <param name="item">The item to insert.</param>
        /// <returns><b>true</b> if the item can be inserted; otherwise <b>false</b>.</returns>
        public static bool CanInsert<T>(this IDataCollection<T> dataCollection, int index, T item) where T : class
        {
            if (dataCollection is ISupportEditing<T> s)
            {
                return s.CanInsert(index, item);
            }

            // This path is reached when the collection implements ISupportEditing for an item type
            // other than T, for example a base type of T. The closed interface is found by
            // reflection so its methods can still be called.
            var supportEditingType = typeof(ISupportEditing<>).FindGenericType(dataCollection.GetType());
            if (supportEditingType is null)
            {
                return false;
            }

            // This is the item type the editing interface actually accepts. It can differ from T.
            var itemType = supportEditingType.GenericTypeArguments.First();
            // A null item has no runtime type. In that case the collection's own IDataCollection
            // type argument is checked instead, and object is used as a last resort.
            var itemDataType = item?.GetType() ?? typeof(IDataCollection<>).FindGenericType(dataCollection.GetType())?.GenericTypeArguments.First() ?? typeof(object);
            // If the item could not be passed to the interface method, the answer is false, so
            // Invoke never receives an argument of the wrong type.
            if (!itemType.IsAssignableFrom(itemDataType))
            {
                return false;
            }

            // The method is looked up with the interface's own item type, because a lookup with T
            // would not find the overload when the two types differ.
            return (bool)supportEditingType.GetMethod("CanInsert", new[] { typeof(int), supportEditingType.GenericTypeArguments.First() }).Invoke(dataCollection, new object[] { index, item });
        }

        /// <summary>
        /// Returns a value that indicates whether a range of items can be inserted.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="index">The zero-based index at which the range of items should be inserted.</param>
        /// <param name="items">The range of items to insert.</param>
        /// <returns><b>true</b> if the range of items can be inserted; otherwise <b>false</b>.</returns>
        public static bool CanInsertRange<T>(this IDataCollection<T> dataCollection, int index, IEnumerable<T> items) where T : class
        {
            if (dataCollection is ISupportRangeEditing<T> s)
            {
                return s.CanInsertRange(index, items);
            }

            // Range editing is looked up by reflection for the same reason as single-item editing:
            // the interface's item type may differ from T.
            var supportRangeEditingType = typeof(ISupportRangeEditing<>).FindGenericType(dataCollection.GetType());
            if (supportRangeEditingType is null)
            {
                return false;
            }

            // The element type comes from the runtime type of items, not from T. If items
            // implements no IEnumerable<> at all, object is used, and that only passes when the
            // interface's item type is object. Because items is dereferenced here, a null items
            // throws.
            var itemDataType = typeof(IEnumerable<>).FindGenericType(items.GetType())?.GenericTypeArguments.First() ?? typeof(object);
            if (!supportRangeEditingType.GenericTypeArguments.First().IsAssignableFrom(itemDataType))
            {
                return false;
            }

            // The parameter type has to be IEnumerable of the interface's item type, so it is
            // built with MakeGenericType instead of using IEnumerable<T>.
            return (bool)supportRangeEditingType.GetMethod("CanInsertRange", new[] { typeof(int), typeof(IEnumerable<>).MakeGenericType(supportRangeEditingType.GenericTypeArguments.First()) })
                .Invoke(dataCollection, new object[] { index, items });
        }
        #endregion

        #region * remove

        /// <summary>
        /// Returns a value that indicates whether an item can be removed.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="index">The zero-based index of the item to remove.</param>
        /// <returns><b>true</b> if the item can be removed; otherwise <b>false</b>.</returns>
        public static bool CanRemove<T>(this IDataCollection<T> dataCollection, int index) where T : class
        {
            if (dataCollection is ISupportEditing<T> s)
            {
                return s.CanRemove(index);
            }

            // Removal carries no item, so no type check is needed. Only the existence of the
            // interface matters.
            var supportEditingType = typeof(ISupportEditing<>).FindGenericType(dataCollection.GetType());
            if (supportEditingType is null)
            {
                return false;
            }

            // The result is unboxed from the reflected call's object return value.
            return (bool)supportEditingType.GetMethod("CanRemove", new[] { typeof(int) }).Invoke(dataCollection, new object[] { index });
        }

        /// <summary>
        /// Returns a value that indicates whether a range of items can be removed.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="index">The zero-based index of the first item to remove.</param>
        /// <param name="count">The zero-based count of items to remove.</param>
        /// <returns><b>true</b> if the range of items can be removed; otherwise <b>false</b>.</returns>
        public static bool CanRemoveRange<T>(this IDataCollection<T> dataCollection, int index, int count) where T : class
        {
            if (dataCollection is ISupportRangeEditing<T> s)
            {
                return s.CanRemoveRange(index, count);
            }

            // As with single removal, only the presence of the range interface is checked.
            var supportRangeEditingType = typeof(ISupportRangeEditing<>).FindGenericType(dataCollection.GetType());
            if (supportRangeEditingType is null)
            {
                return false;
            }

            return (bool)supportRangeEditingType.GetMethod("CanRemoveRange", new[] { typeof(int), typeof(int) }).Invoke(dataCollection, new object[] { index, count });
        }
        #endregion
        #region * replace
        /// <summary>
        /// Returns a value that indicates whether an item can be replaced.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="index">The zero-based index of the item to replace.</param>
        /// <param name="item">The new item that will replace the original item.</param>
        /// <returns><b>true</b> if the item can be replaced; otherwise <b>false</b>.</returns>
        public static bool CanReplace<T>(this IDataCollection<T> dataCollection, int index, T item) where T : class
        {
            if (dataCollection is ISupportEditing<T> s)
            {
                return s.CanReplace(index, item);
            }

            // This is the same reflection fallback as CanInsert, for collections whose editing
            // item type differs from T.
            var supportEditingType = typeof(ISupportEditing<>).FindGenericType(dataCollection.GetType());
            if (supportEditingType is null)
            {
                return false;
            }

            var itemType = supportEditingType.GenericTypeArguments.First();
            // A null replacement item falls back to the collection's IDataCollection type
            // argument, then to object, for the assignability check.
            var itemDataType = item?.GetType() ?? typeof(IDataCollection<>).FindGenericType(dataCollection.GetType())?.GenericTypeArguments.First() ?? typeof(object);
            if (!itemType.IsAssignableFrom(itemDataType))
            {
                return false;
            }

            return (bool)supportEditingType.GetMethod("CanReplace", new[] { typeof(int), supportEditingType.GenericTypeArguments.First() })
                .Invoke(dataCollection, new object[] { index, item });
        }

        /// <summary>
        /// Returns a value that indicates whether a range of items can be replaced.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="startingIndex">The zero-based starting index of the range of items to replace.</param>
        /// <param name="items">The new items that will replace the original range of items.</param>
        /// <returns><b>true</b> if the range of items can be replaced; otherwise <b>false</b>.</returns>
        public static bool CanReplaceRange<T>(this IDataCollection<T> dataCollection, int startingIndex, IEnumerable<T> items) where T : class
        {
            if (dataCollection is ISupportRangeEditing<T> s)
            {
                return s.CanReplaceRange(startingIndex, items);
            }

            var supportRangeEditingType = typeof(ISupportRangeEditing<>).FindGenericType(dataCollection.GetType());
            if (supportRangeEditingType is null)
            {
                return false;
            }

            // The element type is taken from the runtime type of items, and items must not be
            // null.
            var itemDataType = typeof(IEnumerable<>).FindGenericType(items.GetType())?.GenericTypeArguments.First() ?? typeof(object);
            if (!supportRangeEditingType.GenericTypeArguments.First().IsAssignableFrom(itemDataType))
            {
                return false;
            }

            return (bool)supportRangeEditingType.GetMethod("CanReplaceRange", new[] { typeof(int), typeof(IEnumerable<>).MakeGenericType(supportRangeEditingType.GenericTypeArguments.First()) })
                .Invoke(dataCollection, new object[] { startingIndex, items });
        }
        #endregion
        #region * move

        /// <summary>
        /// Returns a value that indicates whether an item can be moved.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="fromIndex">The zero-based index of the item to start with.</param>
        /// <param name="toIndex">The zero-based index of the target position.</param>
        /// <returns><b>true</b> if the item can be moved; otherwise <b>false</b>.</returns>
        public static bool CanMove<T>(this IDataCollection<T> dataCollection, int fromIndex, int toIndex) where T : class
        {
            if (dataCollection is ISupportEditing<T> s)
            {
                return s.CanMove(fromIndex, toIndex);
            }

            // Moving carries no item, so only the presence of the interface is checked.
            var supportEditingType = typeof(ISupportEditing<>).FindGenericType(dataCollection.GetType());
            if (supportEditingType is null)
            {
                return false;
            }

            return (bool)supportEditingType.GetMethod("CanMove", new[] { typeof(int), typeof(int) }).Invoke(dataCollection, new object[] { fromIndex, toIndex });
        }

        /// <summary>
        /// Returns a value that indicates whether a range of items can be moved.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="fromIndex">The zero-based position of the first item of the range to move.</param>
        /// <param name="toIndex">The zero-based position where the range will be moved to.</param>
        /// <param name="count">The number of elements to move.</param>
        /// <returns><b>true</b> if the range of items can be moved; otherwise <b>false</b>.</returns>
        public static bool CanMoveRange<T>(this IDataCollection<T> dataCollection, int fromIndex, int toIndex, int count) where T : class
        {
            if (dataCollection is ISupportRangeEditing<T> s)
            {
                // The interface takes count before toIndex, while this method's parameters put
                // toIndex before count. The arguments are reordered on purpose.
                return s.CanMoveRange(fromIndex, count, toIndex);
            }

            // Only the presence of the range interface is checked, as with range removal.
            var supportRangeEditingType = typeof(ISupportRangeEditing<>).FindGenericType(dataCollection.GetType());
            if (supportRangeEditingType is null)
            {
                return false;
            }

            // The reflected call keeps the interface order of fromIndex, count, toIndex, matching
            // the direct call above.
            return (bool)supportRangeEditingType.GetMethod("CanMoveRange", new[] { typeof(int), typeof(int), typeof(int) }).Invoke(dataCollection, new object[] { fromIndex, count, toIndex });
        }
        #endregion

        #region * Async Insert/Remove/Replace/Move
        /// <summary>
        /// Adds an item.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="item">The item to add.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns>The index where item is inserted. If failed, returns -1.</returns>
        public static async Task<int> AddAsync<T>(this IDataCollection<T> dataCollection, T item, CancellationToken cancellationToken = default) where T : class
        {
            // Count is read when the call starts, so the item is appended at the position after
            // the current last item. Any insert refusal from InsertAsync surfaces here.
            return await dataCollection.InsertAsync(dataCollection.Count, item, cancellationToken);
        }

        /// <summary>
        /// Adds a range of items.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="items">The range of items to add.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns>The index where the first item in the range is inserted. If failed, returns -1.</returns>
        public static async Task<int> AddRangeAsync<T>(this IDataCollection<T> dataCollection, IReadOnlyList<T> items, CancellationToken cancellationToken = default) where T : class
        {
            // The range is appended starting at the Count read before insertion.
            return await dataCollection.InsertRangeAsync(dataCollection.Count, items, cancellationToken);
        }

        /// <summary>
        /// Inserts an item.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="index">The zero-based index at which the item is inserted.</param>
        /// <param name="item">The item to insert.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns>The index where item is inserted. If failed, returns -1.</returns>
        public static async Task<int> InsertAsync<T>(this IDataCollection<T> dataCollection, int index, T item, CancellationToken cancellationToken = default) where T : class
        {
            // The Can check runs first, so both the direct and the reflected paths below only run
            // when the collection has agreed. A refusal throws NotSupportedException and does not
            // return -1.
            if (!dataCollection.CanInsert(index, item))
            {
                throw new System.NotSupportedException(INSERT_NOT_SUPPORTED);
            }

            if (dataCollection is ISupportEditing<T> s)
            {
                return await s.InsertAsync(index, item, cancellationToken);
            }

            // This point is reached only when CanInsert passed through the reflection branch, so
            // the interface is normally found. The -1 covers the case where it is not.
            var supportEditingType = typeof(ISupportEditing<>).FindGenericType(dataCollection.GetType());
            if (supportEditingType is null)
            {
                return -1;
            }

            // Invoke returns object, so it is cast to Task<int> before awaiting. Any exception
            // thrown synchronously by the target method arrives wrapped in
            // TargetInvocationException.
            return await (Task<int>)supportEditingType.GetMethod("InsertAsync", new[] { typeof(int), supportEditingType.GenericTypeArguments.First(), typeof(CancellationToken) })
                .Invoke(dataCollection, new object[] { index, item, cancellationToken });
        }

        /// <summary>
        /// Inserts a range of items.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="index">The zero-based index at which the range of items is inserted.</param>
        /// <param name="items">The range of items to insert.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns>The index where the first item in the range is inserted. If failed, returns -1.</returns>
        public static async Task<int> InsertRangeAsync<T>(this IDataCollection<T> dataCollection, int index, IEnumerable<T> items, CancellationToken cancellationToken = default) where T : class
        {
            // A refusal from CanInsertRange throws. It does not return -1.
            if (!dataCollection.CanInsertRange(index, items))
            {
                throw new System.NotSupportedException(INSERT_NOT_SUPPORTED);
            }

            if (dataCollection is ISupportRangeEditing<T> s)
            {
                return await s.InsertRangeAsync(index, items, cancellationToken);
            }

            var supportRangeEditingType = typeof(ISupportRangeEditing<>).FindGenericType(dataCollection.GetType());
            if (supportRangeEditingType is null)
            {
                return -1;
            }

            // The parameter types must match the interface's declared IEnumerable of its own item
            // type for GetMethod to find the overload.
            return await (Task<int>)supportRangeEditingType.GetMethod("InsertRangeAsync", new[] { typeof(int), typeof(IEnumerable<>).MakeGenericType(supportRangeEditingType.GenericTypeArguments.First()), typeof(CancellationToken) })
                .Invoke(dataCollection, new object[] { index, items, cancellationToken });
        }

        /// <summary>
        /// Removes an item.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="index">The zero-based index of the item to remove.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns></returns>
        public static async Task RemoveAsync<T>(this IDataCollection<T> dataCollection, int index, CancellationToken cancellationToken = default) where T : class
        {
            // A refusal to remove throws NotSupportedException before anything is changed.
            if (!dataCollection.CanRemove(index))
            {
                throw new System.NotSupportedException(REMOVE_NOT_SUPPORTED);
            }

            if (dataCollection is ISupportEditing<T> s)
            {
                await s.RemoveAsync(index, cancellationToken);
                // The early return keeps the reflection path from running a second removal.
                return;
            }

            var supportEditingType = typeof(ISupportEditing<>).FindGenericType(dataCollection.GetType());
            if (supportEditingType is null)
            {
                return;
            }

            // The reflected result is awaited as a plain Task because RemoveAsync has no result
            // value.
            await (Task)supportEditingType.GetMethod("RemoveAsync", new[] { typeof(int), typeof(CancellationToken) }).Invoke(dataCollection, new object[] { index, cancellationToken });
        }

        /// <summary>
        /// Removes a range of items.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="startingIndex">The zero-based starting index of the range of items to remove.</param>
        /// <param name="count">The number of items to remove.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns></returns>
        public static async Task RemoveRangeAsync<T>(this IDataCollection<T> dataCollection, int startingIndex, int count, CancellationToken cancellationToken = default) where T : class
        {
            // A refusal to remove the range throws before anything is changed.
            if (!dataCollection.CanRemoveRange(startingIndex, count))
            {
                throw new System.NotSupportedException(REMOVE_NOT_SUPPORTED);
            }

            if (dataCollection is ISupportRangeEditing<T> s)
            {
                await s.RemoveRangeAsync(startingIndex, count, cancellationToken);
                // The early return stops the reflected call from removing the range a second time.
                return;
            }

            var supportRangeEditingType = typeof(ISupportRangeEditing<>).FindGenericType(dataCollection.GetType());
            if (supportRangeEditingType is null)
            {
                return;
            }

            await (Task)supportRangeEditingType.GetMethod("RemoveRangeAsync", new[] { typeof(int), typeof(int), typeof(CancellationToken) }).Invoke(dataCollection, new object[] { startingIndex, count, cancellationToken });
        }

        /// <summary>
        /// Replaces an item.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="index">The zero-based index of the item to replace.</param>
        /// <param name="item">The new item that will replace the original item.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns>The index where the item is replaced. If failed, returns -1.</returns>
        public static async Task<int> ReplaceAsync<T>(this IDataCollection<T> dataCollection, int index, T item, CancellationToken cancellationToken = default) where T : class
        {
            // A refusal throws. It does not return -1.
            if (!dataCollection.CanReplace(index, item))
            {
                throw new System.NotSupportedException(REPLACE_NOT_SUPPORTED);
            }

            if (dataCollection is ISupportEditing<T> s)
            {
                return await s.ReplaceAsync(index, item, cancellationToken);
            }

            var supportEditingType = typeof(ISupportEditing<>).FindGenericType(dataCollection.GetType());
            if (supportEditingType is null)
            {
                return -1;
            }

            // The reflected ReplaceAsync is looked up with the interface's item type, like
            // InsertAsync.
            return await (Task<int>)supportEditingType.GetMethod("ReplaceAsync", new[] { typeof(int), supportEditingType.GenericTypeArguments.First(), typeof(CancellationToken) })
                .Invoke(dataCollection, new object[] { index, item, cancellationToken });
        }

        /// <summary>
        /// Replaces a range of items.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="startingIndex">The zero-based starting index of the range of items to replace.</param>
        /// <param name="items">The new items that will replace the original range of items.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        public static async Task ReplaceRangeAsync<T>(this IDataCollection<T> dataCollection, int startingIndex, IEnumerable<T> items, CancellationToken cancellationToken = default) where T : class
        {
            // A refusal to replace the range throws before anything is changed.
            if (!dataCollection.CanReplaceRange(startingIndex, items))
            {
                throw new System.NotSupportedException(REPLACE_NOT_SUPPORTED);
            }

            if (dataCollection is ISupportRangeEditing<T> s)
            {
                await s.ReplaceRangeAsync(startingIndex, items, cancellationToken);
                // The early return prevents a second replacement through reflection.
                return;
            }

            var supportRangeEditingType = typeof(ISupportRangeEditing<>).FindGenericType(dataCollection.GetType());
            if (supportRangeEditingType is null)
            {
                return;
            }

            await (Task)supportRangeEditingType.GetMethod("ReplaceRangeAsync", new[] { typeof(int), typeof(IEnumerable<>).MakeGenericType(supportRangeEditingType.GenericTypeArguments.First()), typeof(CancellationToken) })
                .Invoke(dataCollection, new object[] { startingIndex, items, cancellationToken });
        }

        /// <summary>
        /// Moves an item.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="fromIndex">The zero-based index of the item to start with.</param>
        /// <param name="toIndex">The zero-based index of the target position.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns></returns>
        public static async Task MoveAsync<T>(this IDataCollection<T> dataCollection, int fromIndex, int toIndex, CancellationToken cancellationToken = default) where T : class
        {
            // A refusal to move throws before anything is changed.
            if (!dataCollection.CanMove(fromIndex, toIndex))
            {
                throw new System.NotSupportedException(MOVE_NOT_SUPPORTED);
            }

            if (dataCollection is ISupportEditing<T> s)
            {
                await s.MoveAsync(fromIndex, toIndex, cancellationToken);
                // The early return prevents a second move through reflection.
                return;
            }

            var supportEditingType = typeof(ISupportEditing<>).FindGenericType(dataCollection.GetType());
            if (supportEditingType is null)
            {
                return;
            }

            await (Task)supportEditingType.GetMethod("MoveAsync", new[] { typeof(int), typeof(int), typeof(CancellationToken) }).Invoke(dataCollection, new object[] { fromIndex, toIndex, cancellationToken });
        }

        /// <summary>
        /// Moves a range of items from one position to a specified position.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="fromIndex">The zero-based position of the first item of the range to move.</param>
        /// <param name="count">The number of elements to move.</param>
        /// <param name="toIndex">The zero-based position where the range will be moved to.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns></returns>
        public static async Task MoveRangeAsync<T>(this IDataCollection<T> dataCollection, int fromIndex, int count, int toIndex, CancellationToken cancellationToken = default) where T : class
        {
            // This method takes count before toIndex, but CanMoveRange takes toIndex before count,
            // so the arguments are swapped in this call.
            if (!dataCollection.CanMoveRange(fromIndex, toIndex, count))
            {
                throw new System.NotSupportedException(MOVE_NOT_SUPPORTED);
            }

            if (dataCollection is ISupportRangeEditing<T> s)
            {
                // Arguments are passed in the interface order of fromIndex, count, toIndex.
                await s.MoveRangeAsync(fromIndex, count, toIndex, cancellationToken);
                return;
            }

            // This path is reached only when the range interface is implemented for an item type
            // other than T.
            var supportRangeEditingType = typeof(ISupportRangeEditing<>).FindGenericType(dataCollection.GetType());
            if (supportRangeEditingType is null)
            {
                return;
            }

            await (Task)supportRangeEditingType.GetMethod("MoveRangeAsync", new[] { typeof(int), typeof(int), typeof(int), typeof(CancellationToken) }).Invoke(dataCollection, new object[] { fromIndex, count, toIndex, cancellationToken });
        }
        #endregion
        #endregion
        #endregion

        #region Non-Method Extensions

        /// <summary>
        /// Adds an item.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="item">The item to add.</param>
        /// <returns>The index where item is inserted. If failed, returns -1.</returns>
        public static Task<int> AddAsync<T>(this IDataCollection<T> dataCollection, T item) where T : class
        {
            // This overload exists so the common call needs no token. It passes a non-cancelable
            // token.
            return dataCollection.AddAsync(item, CancellationToken.None);
        }

        /// <summary>
        /// Inserts an item.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="index">The zero-based index at which the item is inserted.</param>
        /// <param name="item">The item to insert.</param>
        /// <returns>The index where item is inserted. If failed, returns -1.</returns>
        public static Task<int> InsertAsync<T>(this IDataCollection<T> dataCollection, int index, T item) where T : class
        {
            return dataCollection.InsertAsync(index, item, CancellationToken.None);
        }

        /// <summary>
        /// Removes an item.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="index">The zero-based index of the item to remove.</param>
        /// <returns></returns>
        public static Task RemoveAsync<T>(this IDataCollection<T> dataCollection, int index) where T : class
        {
            return dataCollection.RemoveAsync(index, CancellationToken.None);
        }

        /// <summary>
        /// Replaces an item.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="index">The zero-based index of the item to replace.</param>
        /// <param name="item">The new item that will replace the original item.</param>
        /// <returns>The index where the item is replaced. If failed, returns -1.</returns>
        public static Task<int> ReplaceAsync<T>(this IDataCollection<T> dataCollection, int index, T item) where T : class
        {
            return dataCollection.ReplaceAsync(index, item, CancellationToken.None);
        }

        /// <summary>
        /// Moves an item.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="fromIndex">The zero-based index of the item to start with.</param>
        /// <param name="toIndex">The zero-based index of the target position.</param>
        /// <returns></returns>
        public static Task MoveAsync<T>(this IDataCollection<T> dataCollection, int fromIndex, int toIndex) where T : class
        {
            return dataCollection.MoveAsync(fromIndex, toIndex, CancellationToken.None);
        }

        /// <summary>
        /// Searches for the specified item and returns the zero-based index of the first occurrence
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <param name="item">The item to locate.</param>
        /// <returns>The zero-based index of the first occurrence of item if found; otherwise, -1.</returns>
        public static int IndexOf<T>(this IDataCollection<T> dataCollection, T item) where T : class
        {
            // The collection's own IndexOf is preferred when it is typed for T.
            if (dataCollection is ISupportIndexing<T> s)
            {
                return s.IndexOf(item);
            }

            var supportEditingType = typeof(ISupportIndexing<>).FindGenericType(dataCollection.GetType());
            if (supportEditingType != null)
            {
                var supportEditingItemType = supportEditingType.GenericTypeArguments.First();
                // A null item is checked as object, which passes only when the interface's item
                // type is object. Otherwise it falls through to a plain search.
                var dataType = item?.GetType() ?? typeof(object);
                if (supportEditingItemType.IsAssignableFrom(dataType))
                {
                    return (int)supportEditingType.GetMethod("IndexOf", new[] { supportEditingType.GenericTypeArguments.First() }).Invoke(dataCollection, new object[] { item });
                }
            }

            // This is the final fallback when no usable indexing interface exists, or when the
            // item does not fit its item type.
            return IReadOnlyListEx.IndexOf(dataCollection, item);
        }

        /// <summary>
        /// Returns an <see cref="IDataCollection[T]"/> from an array objects using reflection.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        [System.Obsolete("Use AsDataCollection instead", error: true)]
        public static IDataCollection<T> ToDataCollection<T>(this IEnumerable source) where T : class
        {
            // This method is kept only for compile errors that point callers to AsDataCollection.
            // It always wraps and never reuses the source.
            return new C1WrapDataCollection<T>(source);
        }

        /// <summary>
        /// Returns an <see cref="IDataCollection[T]"/> from an enumerable object using reflection.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        [System.Obsolete("Use AsDataCollection instead", error: true)]
        public static IDataCollection<T> ToDataCollection<T>(this IEnumerable<T> source) where T : class
        {
            return new C1WrapDataCollection<T>(source);
        }

        /// <summary>
        /// Returns an <see cref="IDataCollection{T}"/> from an array objects using reflection.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public static IDataCollection<T> AsDataCollection<T>(this IEnumerable source) where T : class
        {
            // An existing IDataCollection<T> is returned as it is and is not wrapped again, so
            // sorting or filtering applied to the result affects that same instance.
            return (source as IDataCollection<T>) ?? new C1WrapDataCollection<T>(source);
        }

        /// <summary>
        /// Returns an <see cref="IDataCollection[T]"/> from an enumerable object using reflection.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the data collection.</typeparam>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public static IDataCollection<T> AsDataCollection<T>(this IEnumerable<T> source) where T : class
        {
            // The source is returned unchanged when it already is a data collection of T, and
            // wrapped otherwise.
            return (source as IDataCollection<T>) ?? new C1WrapDataCollection<T>(source);
        }

        /// <summary>
        /// Returns an <see cref="IList[T]"/> from a collection of any type.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the list.</typeparam>
        /// <param name="collection">The source.</param>
        /// <returns></returns>
        public static IList<T> AsList<T>(this IDataCollection<T> collection) where T : class
        {
            // A collection that already implements IList<T> is returned as it is. Any other
            // collection gets a list adapter over it.
            return (collection as IList<T>) ?? new C1DataCollectionList<T>(collection);
        }

        /// <summary>
        /// Gets the source of the data collection.
        /// </summary>
        /// <typeparam name="T">The type of raw elements contained in the list.</typeparam>
        /// <param name="dataCollection">The data collection.</param>
        /// <returns></returns>
        public static IEnumerable GetSource<T>(this IDataCollection<T> dataCollection) where T : class
        {
            // A null result means the collection exposes no source.
            return (dataCollection as ISupportSource)?.Source;
        }
        #endregion
    }
}
