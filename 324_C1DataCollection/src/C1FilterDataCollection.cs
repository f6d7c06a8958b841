/*
 * Presents a filtered view over a wrapped source list. FilterAsync turns a FilterExpression tree
 * into a predicate over (item, position), then rebuilds the visible list from the source and
 * raises a Reset. Leaf expressions are compiled from LINQ expression trees and can be memoised in
 * a FilterCache, while And, Or and Not nodes are combined as plain delegates. While a filter is
 * active, the visible list is a separate List<T>. Source change events are then translated into
 * matching Add, Move, Remove and Replace events against it, and edits made through visible indices
 * are mapped back to source positions before reaching the base class. With no filter, the source
 * itself serves as the visible list and calls pass straight through.
 */
using C1.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// Provides a filtered view for a specified <see cref="System.Collections.Generic.IEnumerable{T}"/> data collection, using <see cref="FilterExpression"/> instances or functions.
    /// </summary>
    /// <typeparam name="T">The type of elements in the source sequence of each collection instance.</typeparam>
    public class C1FilterDataCollection<T> : C1WrapDataCollection<T>
        where T : class
    {
        #region Fields

        /// <summary>
        /// Last expression applied by RefreshAsync. Null means no filter is set, and the stored
        /// value is reapplied when the source raises Reset.
        /// </summary>
        private FilterExpression _filterExpression;
        /// <summary>
        /// Predicate built from _filterExpression. Its index argument depends on the caller:
        /// RefreshAsync and the Add handling pass a source position. Source change handling and
        /// InsertAsync fall back to the base behaviour while it is null.
        /// </summary>
        private Func<T, int, bool> _filterPredicate;
        /// <summary>
        /// Initial count of one, so calls to FilterAsync run their refreshes one at a time, each
        /// waiting for the previous one to finish.
        /// </summary>
        private SemaphoreSlim _refreshSemaphore = new SemaphoreSlim(1);
        #endregion Fields


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FilterDataCollection{T}"/> class.
        /// </summary>
        /// <param name="source">The collection to wrap.</param>
        public C1FilterDataCollection(IEnumerable source) : base(source) { }

        #endregion Constructors


        #region Public properties

        /// <summary>
        /// Gets or sets a value indicating whether to use CPU cores in parallel.
        /// </summary>
        public bool UseCPUsInParallel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to force execution synchronously.
        /// </summary>
        public bool RunSynchronously { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="C1FilterDataCollection{T}.FilterCache" /> object representing the predicates cache which can be used to optimize loading performance.
        /// </summary>
        public FilterCache Cache { get; set; }

        /// <summary>
        /// Marked obsolete with error set to true, so any code that uses it fails to compile. The
        /// accessors only forward to RunSynchronously.
        /// </summary>
        [Obsolete("Use RunSynchronously instead.", true)]
        public bool IsThreadSafe
        {
            get => RunSynchronously;
            set => RunSynchronously = value;
        }

        #endregion Public properties


        #region Protected properties & methods

        /// <summary>
        /// Gets the internal list of items.
        /// </summary>
        protected new List<T> InternalList { get { return (List<T>)base.InternalList; } }

        /// <summary>
        /// Gets a value indicating whether any filter is applied.
        /// </summary>
        public bool IsFiltered { get { return base.InternalList != Source; } }

        /// <summary>
        /// Gets the index of the matching item in the source collection.
        /// </summary>
        /// <param name="index">The index of the matching item in the wrapped data collection.</param>
        /// <returns>The index of the matching item in the source collection, otherwise <c>-1</c>.</returns>
        protected int GetSourceIndex(int index)
        {
            // Without a filter the visible list is Source itself, so positions already agree.
            if (!IsFiltered) return index;

            // This class reads InternalList only after confirming IsFiltered. At that point it is
            // the List<T> built by RefreshAsync, so the cast in the property holds.
            var item = InternalList[index];

            // IndexOf returns the first match, so when Source holds matching items more than once,
            // the earliest position is reported.
            return Source.IndexOf(item);
        }


        #endregion Protected properties & methods


        #region Public methods

        /// <summary>
        /// Determines whether the specified filter expression can be applied for a linq-based filtering.
        /// </summary>
        /// <param name="filterExpression">The filter expression.</param>
        /// <returns>
        /// 	<b>true</b> if the specified filter expression can be applied for a linq-based filtering; otherwise, <b>false</b>.
        /// </returns>
        public override bool CanFilter(FilterExpression filterExpression)
        {
            // Returns true only if a predicate can actually be built for the current item type. A
            // successful check also stores the compiled leaf predicates in Cache.
            return CanCreatePredicate(filterExpression, GetItemType(), this.Cache);
        }


        /// <summary>
        /// Gets the filter expression.
        /// </summary>
        /// <value>
        /// The <see cref="FilterExpression"/> formerly applied to the data collection or <c>null</c>.
        /// </value>
        public override FilterExpression FilterExpression { get { return _filterExpression; } }


        /// <summary>
        /// Applies the specified filter expression.
        /// </summary>
        /// <param name="filterExpression">The filter expression to apply.</param>
        /// <param name="cancellationToken">The token to cancel current <see cref="Task"/>.</param>
        /// <returns>
        ///   A <see cref="Task"/> object.
        /// </returns>
        /// <exception cref="System.NotSupportedException">Cannot filter using the filter expression <paramref name="filterExpression"/></exception>
        public override async Task FilterAsync(FilterExpression filterExpression, CancellationToken cancellationToken = default)
        {
            var itemType = GetItemType();
            // The predicate is built before waiting on the semaphore, so an expression that cannot
            // be compiled throws to the caller without taking the lock. The Func<object,int,bool>
            // result is passed where Func<T,int,bool> is expected, which delegate contravariance
            // allows because T is constrained to reference types.
            var filterPredicate = CreatePredicate(filterExpression, itemType, this.Cache);

            // If cancellation fires while waiting, WaitAsync throws before the lock is held. The
            // try block is then never entered, so no release occurs.
            await _refreshSemaphore.WaitAsync(cancellationToken);
            try
            {
                await RefreshAsync(filterExpression, filterPredicate, cancellationToken);
            }
            finally
            {
                // Released in finally, so a cancelled or failed refresh does not leave later
                // FilterAsync calls blocked.
                _refreshSemaphore.Release();
            }
        }


        /// <summary>
        /// Any exception during construction, including one from a nested child expression, turns
        /// into false. Nothing is rethrown.
        /// </summary>
        internal static bool CanCreatePredicate(FilterExpression filterExpression, Type itemType, FilterCache cache)
        {
            try
            {
                CreatePredicate(filterExpression, itemType, cache);
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Turns an expression tree into a delegate over (item as object, index). And, Or and Not
        /// nodes become delegate wrappers around their children, and predicate expressions return
        /// their own delegate. Any other node is compiled on its own, so the cache holds only these
        /// leaves. Example: Not(And(A, B)) yields !(a &amp;&amp; b), with A and B compiled
        /// separately.
        /// </summary>
        internal static Func<object, int, bool> CreatePredicate(FilterExpression filterExpression, Type itemType, FilterCache cache)
        {
            if (filterExpression == null)
            {
                // A missing expression admits every item.
                return (o, i) => true;
            }

            if (filterExpression is FilterPredicateExpression filterPredicateExpression)
            {
                // The caller's delegate is used as is, without the exception guard that compiled
                // leaves get.
                return filterPredicateExpression.Predicate;
            }

            if (filterExpression is FilterNotExpression filterNotExpression)
            {
                var notPredicate = CreatePredicate(filterNotExpression.NotExpression, itemType, cache);
                return (o, i) => !notPredicate(o, i);
            }

            if (filterExpression is FilterNaryExpression filterNaryExpression)
            {
                // Children are built eagerly into an array. A child that cannot be built therefore
                // makes the whole call fail at once, rather than at filtering time.
                var predicates = filterNaryExpression.Expressions.Select(e => CreatePredicate(e, itemType, cache)).ToArray();

                if (filterNaryExpression.FilterCombination == FilterCombination.And)
                {
                    return
                        (o, i) =>
                        {
                            // All stops at the first child that returns false. With no children it
                            // returns true.
                            return predicates.All(p => p(o, i));
                        };
                }
                else
                {
                    return
                        (o, i) =>
                        {
                            // Any stops at the first child that returns true. With no children it
                            // returns false, so an empty Or rejects every item.
                            return predicates.Any(p => p(o, i));
                        };
                }
            }

            // The cache key pairs the item type with the expression. Tuple equality compares each
            // component with Equals, so a hit depends on how FilterExpression defines equality.
            var pair = new Tuple<Type, FilterExpression>(itemType, filterExpression);

            // Comparing with == true treats a null cache as a miss.
            if (cache?.TryGetValue(pair, out var predicate) == true)
            {
                return predicate;
            }

            var param = Expression.Parameter(typeof(object), "dataItem");
            var indexParam = Expression.Parameter(typeof(int), "index");
            // The item arrives as object and is cast to itemType inside the tree. Any exception
            // raised while evaluating, such as a failed cast, is caught and makes the predicate
            // return false, so a bad item is filtered out instead of aborting the refresh. Errors
            // raised while building the tree, unlike those at evaluation, escape to the caller.
            var result =
                Expression.Lambda<Func<object, int, bool>>(
                    Expression.TryCatch(
                        BuildExpressionBody(Expression.Convert(param, itemType), indexParam, filterExpression),
                        Expression.Catch(typeof(Exception),
                            Expression.Constant(false))),
                    param, indexParam)
                    .Compile();

            // Only freshly compiled predicates are added; a hit has already returned above.
            // Dictionary.Add therefore never meets a duplicate key from this path.
            cache?.Add(pair, result);

            return result;
        }

        #endregion Public methods


        #region Non-Public methods

        /// <summary>
        /// Rebuilds the visible list for the given filter, then notifies listeners. IsUpdating
        /// stays true throughout and is cleared in finally, even when cancellation or a throwing
        /// predicate ends the work early.
        /// </summary>
        private async Task RefreshAsync(FilterExpression filterExpression, Func<T, int, bool> filterPredicate, CancellationToken cancellationToken)
        {
            try
            {
                IsUpdating = true;

                // A filter is treated as active only when both the expression and the predicate
                // are present. Otherwise the view falls back to Source.
                if (filterExpression != null && filterPredicate != null)
                {
                    if (Source.Count == 0)
                    {
                        // An empty source still gets its own list, so IsFiltered reports true
                        // while a filter is set.
                        base.InternalList = new List<T>();
                    }
                    else
                    {
                        // The indexed Where overload passes each item's position in Source as the
                        // predicate's index. RunSynchronously filters on the calling thread.
                        // Otherwise the work moves to the thread pool, and UseCPUsInParallel
                        // additionally spreads it across cores with PLINQ.
                        base.InternalList =
                            RunSynchronously ?
                            Source.WithCancellation(cancellationToken).Where(filterPredicate).ToList() :
                            await Task.Run(() =>
                            {
                                return UseCPUsInParallel ?
                                    Source.AsParallel().WithCancellation(cancellationToken).Where(filterPredicate).ToList() :
                                    Source.WithCancellation(cancellationToken).Where(filterPredicate).ToList();
                            });
                    }
                }
                else
                {
                    // Assigning Source itself is what makes IsFiltered false.
                    base.InternalList = Source;
                }

                // These fields are set only after the list was built. If filtering threw, the
                // previous filter, predicate and list all remain.
                _filterPredicate = filterPredicate;
                _filterExpression = filterExpression;

                // A Reset is raised because the whole view may have changed. Listeners can take
                // deferrals, and awaiting them lets those listeners finish before the Count,
                // IsFiltered and filter-changed notifications follow.
                var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset, cancellationToken);
                OnCollectionChanged(this, deferrals.EventArgs);
                await deferrals.WaitDeferralsAsync();

                OnPropertyChanged(nameof(Count));
                OnPropertyChanged(nameof(IsFiltered));
                OnFilterChanged();
            }
            finally
            {
                IsUpdating = false;
            }
        }


        /// <summary>
        /// This is called when the Source collection emits the CollectionChanged event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        protected override async void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // An unfiltered view mirrors Source one to one, and a missing predicate leaves nothing
            // to test, so in either case the event is forwarded unchanged.
            if (!IsFiltered || _filterPredicate == null)
            {
                OnCollectionChanged(sender, e);
                return;
            }

            // Each case below takes a deferral from the incoming event and completes it in
            // finally. Whoever raised the event can thus wait until the view has caught up, even
            // if handling throws.
            AsyncEventArgsDeferral deferral;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                    try
                    {
                        // Each new item is tested with its own source position: NewStartingIndex
                        // plus its offset within NewItems.
                        var newItems = e.NewItems.Cast<T>().Where((item, i) => _filterPredicate(item, e.NewStartingIndex + i)).ToList();

                        if (newItems.Count > 0)
                        {
                            // The visible position is the number of source items before the
                            // insertion point that pass the filter. Example: Source is [a,b,c,d]
                            // with only a and c passing, and x is added at 2 and passes. Take(2)
                            // gives [a,b], of which one passes, so x goes to position 1, giving
                            // [a,x,c].
                            var index = Source.Take(e.NewStartingIndex).Where(_filterPredicate).Count();
                            InternalList.InsertRange(index, newItems);

                            var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, newItems, index, deferral.CancellationToken);
                            OnCollectionChanged(sender, deferrals.EventArgs);
                            await deferrals.WaitDeferralsAsync();

                            // Count is raised only when something became visible.
                            OnPropertyChanged(nameof(Count));
                        }
                    }
                    finally
                    {
                        deferral.Complete(null);
                    }

                    break;

                case NotifyCollectionChangedAction.Move:

                    deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                    try
                    {
                        // Only moved items that pass the filter are visible. Here the indexed
                        // Where passes the predicate each item's position within OldItems.
                        var oldItems = e.OldItems.Cast<T>().Where(_filterPredicate).ToList();

                        if (oldItems.Count > 0)
                        {
                            var firstOldItem = oldItems[0];
                            // The removal assumes the visible moved items sit together in the
                            // filtered list, starting where the first one is.
                            var oldIndex = InternalList.IndexOf(firstOldItem);
                            InternalList.RemoveRange(oldIndex, oldItems.Count);

                            // Source already holds the moved items at their new place. The new
                            // visible position therefore counts the passing source items before
                            // the first moved item.
                            var newIndex = Source.Take(Source.IndexOf(firstOldItem)).Where(_filterPredicate).Count();
                            InternalList.InsertRange(newIndex, oldItems);

                            var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, oldItems, newIndex, oldIndex, deferral.CancellationToken);
                            OnCollectionChanged(sender, deferrals.EventArgs);
                            // No Count notification follows, since a move leaves the size
                            // unchanged.
                            await deferrals.WaitDeferralsAsync();
                        }
                    }
                    finally
                    {
                        deferral.Complete(null);
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:

                    deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                    try
                    {
                        // Old items not present in the visible list map to -1 and are dropped.
                        // They were hidden, so removing them changes nothing visible.
                        var newItems = e.OldItems.Cast<T>().Select(oldItem => InternalList.IndexOf(oldItem)).Where(index => index >= 0);
                        // ToList evaluates the lazy index query once, before any removal shifts
                        // positions.
                        var sequences = newItems.GetSequences().ToList();

                        // Each sequence supplies an Index and Length that are removed as one
                        // block. Blocks go from the highest Index downward, so removing one does
                        // not move the start of blocks still pending. Each block raises its own
                        // Remove event.
                        foreach (var sequence in sequences.OrderByDescending(sequence => sequence.Index))
                        {
                            var oldItems = InternalList.Skip(sequence.Index).Take(sequence.Length).ToList();
                            InternalList.RemoveRange(sequence.Index, sequence.Length);

                            var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, oldItems, sequence.Index, deferral.CancellationToken);
                            OnCollectionChanged(sender, deferrals.EventArgs);
                            await deferrals.WaitDeferralsAsync();
                        }

                        // Count changes only if at least one visible block was removed.
                        if (sequences.Count > 0)
                        {
                            OnPropertyChanged(nameof(Count));
                        }
                    }
                    finally
                    {
                        deferral.Complete(null);
                    }

                    break;

                case NotifyCollectionChangedAction.Replace:

                    deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                    try
                    {
                        // Only pairs present in both lists are handled. Surplus old or new items
                        // are ignored.
                        var count = Math.Min(e.OldItems.Count, e.NewItems.Count);
                        var changes = new List<Tuple<bool, int, T, T>>();
                        for (var i = 0; i < count; i++)
                        {
                            var oldItem = (T)e.OldItems[i];
                            var newItem = (T)e.NewItems[i];
                            // oldIndex is -1 when the old item was hidden. In that case, -1 is
                            // also what the predicate receives as the new item's index.
                            var oldIndex = InternalList.IndexOf(oldItem);
                            // A pair whose old item was hidden and whose new item fails is
                            // invisible both before and after, so it is skipped.
                            if (oldIndex >= 0 || _filterPredicate(newItem, oldIndex))
                            {
                                // Item1 is whether the old item was visible, Item2 its visible
                                // position, Item3 the old item and Item4 the new item.
                                changes.Add(new Tuple<bool, int, T, T>(oldIndex != -1, oldIndex, oldItem, newItem));
                            }
                        }
                        // Every remaining change is one of three kinds: old item hidden (an add),
                        // old visible with a passing new item (a replace), or old visible with a
                        // failing new item (a remove). Each pass takes the leading run of each
                        // kind in turn, so at least one change is consumed per pass and the loop
                        // ends. Example: kinds add, add, replace, remove produce one Add of two
                        // items, one Replace and one Remove.
                        while (changes.Count > 0)
                        {
                            var addedItems = changes.TakeWhile(t => !t.Item1).ToList();
                            if (addedItems.Count > 0)
                            {
                                // The insertion point counts the passing source items before the
                                // new item's source position, just as for an Add event.
                                var index = Source.Take(Source.IndexOf(addedItems[0].Item4)).Where(_filterPredicate).Count();
                                var newItems = addedItems.Select(t => t.Item4).ToList();
                                InternalList.InsertRange(index, newItems);

                                var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, newItems, index, deferral.CancellationToken);
                                OnCollectionChanged(sender, deferrals.EventArgs);
                                await deferrals.WaitDeferralsAsync();

                                // addedItems came from the head of changes, so this removes
                                // exactly that leading run.
                                changes.RemoveRange(changes.IndexOf(addedItems[0]), addedItems.Count);
                            }

                            var replacedItems = changes.TakeWhile(t => t.Item1 && _filterPredicate(t.Item4, t.Item2)).ToList();
                            if (replacedItems.Count > 0)
                            {
                                // The old items are overwritten in place starting at the first
                                // one's position. This assumes they are consecutive in the visible
                                // list.
                                var index = InternalList.IndexOf(replacedItems[0].Item3);
                                var oldItemsOfReplace = replacedItems.Select(t => t.Item3).ToList();
                                var newItemsOfReplace = replacedItems.Select(t => t.Item4).ToList();
                                for (int i = 0; i < replacedItems.Count; i++)
                                {
                                    InternalList[index + i] = replacedItems[i].Item4;
                                }

                                var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, newItemsOfReplace, oldItemsOfReplace, index, deferral.CancellationToken);
                                OnCollectionChanged(sender, deferrals.EventArgs);
                                await deferrals.WaitDeferralsAsync();

                                changes.RemoveRange(changes.IndexOf(replacedItems[0]), replacedItems.Count);
                            }

                            // Items whose replacement fails the filter drop out of the view. The
                            // block removal likewise assumes consecutive old positions.
                            var removedItems = changes.TakeWhile(t => t.Item1 && !_filterPredicate(t.Item4, t.Item2)).ToList();
                            if (removedItems.Count > 0)
                            {
                                var index = InternalList.IndexOf(removedItems[0].Item3);
                                var newItems = removedItems.Select(t => t.Item3).ToList();
                                InternalList.RemoveRange(index, newItems.Count);

                                var deferrals = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, newItems, index, deferral.CancellationToken);
                                OnCollectionChanged(sender, deferrals.EventArgs);
                                await deferrals.WaitDeferralsAsync();

                                changes.RemoveRange(changes.IndexOf(removedItems[0]), removedItems.Count);
                            }
                        }
                    }
                    finally
                    {
                        deferral.Complete(null);
                    }

                    break;

                case NotifyCollectionChangedAction.Reset:

                    deferral = NotifyCollectionChangedEventArgsEx.GetDeferral(e);
                    try
                    {
                        // A reset source may differ entirely, so the stored filter is reapplied
                        // from scratch using the deferral's cancellation token.
                        await RefreshAsync(_filterExpression, _filterPredicate, deferral.CancellationToken);
                    }
                    finally
                    {
                        deferral.Complete(null);
                    }

                    break;
            }
        }

        /// <summary>
        /// Builds a boolean tree over the typed item. And and Or nodes fold their children with
        /// short-circuiting AndAlso or OrElse, and text and operation leaves become property
        /// comparisons. Predicate expressions become a call to the delegate's method on its target.
        /// </summary>
        private static Expression BuildExpressionBody(Expression param, Expression indexParam, FilterExpression filterExpression)
        {
            if (filterExpression is FilterNaryExpression filterNaryExpression)
            {
                Expression result = null;

                foreach (var expression in filterNaryExpression.Expressions)
                {
                    var partialResult = BuildExpressionBody(param, indexParam, expression);

                    if (result == null)
                    {
                        result = partialResult;
                    }
                    else
                    {
                        result =
                            filterNaryExpression.FilterCombination == FilterCombination.Or ?
                                Expression.OrElse(result, partialResult) :
                                Expression.AndAlso(result, partialResult);
                    }
                }

                // An empty child list yields true, whatever the combination.
                return result ?? Expression.Constant(true);
            }

            if (filterExpression is FilterNotExpression filterNotExpression)
            {
                Expression result = null;

                try
                {
                    // The catch rethrows unchanged, so building errors in the child reach the
                    // caller.
                    result = Expression.Not(BuildExpressionBody(param, indexParam, filterNotExpression.NotExpression));
                }
                catch (InvalidOperationException)
                {
                    throw;
                }

                return result;
            }

            // Text expressions are tested before the general operation branch and pass their
            // MatchCase and MatchWholeWord settings. The operation branch passes false for both.
            if (filterExpression is FilterTextExpression filterTextExpression)
            {
                Expression result = null;

                try
                {
                    // The first attempt compares the property in its own type. Expression
                    // factories throw InvalidOperationException when an operator is not defined
                    // for the two operand types. The retry then converts the property value to the
                    // requested value's type at run time.
                    result =
                        BuildOperationExpression(
                            param,
                            filterTextExpression.FilterPath, filterTextExpression.FilterOperation, filterTextExpression.Value,
                            filterTextExpression.MatchCase, filterTextExpression.MatchWholeWord, false);
                }
                catch (InvalidOperationException)
                {
                    result =
                        BuildOperationExpression(
                            param,
                            filterTextExpression.FilterPath, filterTextExpression.FilterOperation, filterTextExpression.Value,
                            filterTextExpression.MatchCase, filterTextExpression.MatchWholeWord, true);
                }

                return result;
            }

            if (filterExpression is FilterOperationExpression filterOperationExpression)
            {
                Expression result = null;

                try
                {
                    result =
                        BuildOperationExpression(
                            param,
                            filterOperationExpression.FilterPath, filterOperationExpression.FilterOperation, filterOperationExpression.Value,
                            false, false, false);
                }
                catch (InvalidOperationException)
                {
                    result =
                        BuildOperationExpression(
                            param,
                            filterOperationExpression.FilterPath, filterOperationExpression.FilterOperation, filterOperationExpression.Value,
                            false, false, true);
                }

                return result;
            }

            if (filterExpression is FilterPredicateExpression filterPredicateExpression)
            {
                Expression result = null;

                try
                {
                    result =
                        Expression.Call(
                            Expression.Constant(filterPredicateExpression.Predicate.Target),
                            filterPredicateExpression.Predicate.GetMethodInfo(),
                            param, indexParam);
                }
                catch (InvalidOperationException)
                {
                    throw;
                }

                return result;
            }

            // Any other node kind admits every item.
            return Expression.Constant(true, typeof(bool));
        }

        /// <summary>
        /// Builds the whole-word regular expression. The query is escaped so its characters match
        /// literally, and \b anchors the word edges. Example: the query cat gives \bcat\b for
        /// Contains, which matches "a cat sat" but not "concat".
        /// </summary>
        private static string GetPatternFromFilterOperation(FilterOperation operation, string query)
        {
            var pattern = string.Empty;
            switch (operation)
            {
                case FilterOperation.Contains:
                    pattern = string.Format("\\b{0}\\b", Regex.Escape(query));
                    break;

                case FilterOperation.StartsWith:
                    pattern = string.Format(@"^(\b{0}\b)", Regex.Escape(query));
                    break;

                case FilterOperation.EndsWith:
                    // After the word, the pattern accepts either a word boundary or any single
                    // character before the end. So cat matches "the cat", "the cat." and also "the
                    // cats".
                    pattern = string.Format(@"(\b{0}(\b|.))$", Regex.Escape(query));
                    break;
                default:
                    break;
            }
            return pattern;
        }

        /// <summary>
        /// Builds the comparison for one property path and value against the typed item. When
        /// forceConvertion is set, the property value is first sent through Convert.ChangeType to
        /// the requested value's type. An operation not handled below leaves the result as constant
        /// false.
        /// </summary>
        private static Expression BuildOperationExpression(
            Expression param,
            string propertyPath, FilterOperation filterOperation, object value,
            bool matchCase, bool matchWholeWord,
            bool forceConvertion)
        {
            Expression lambdaBody = Expression.Constant(false, typeof(bool));
            Expression propertyAccess = param.GetPropertyPathExpression(propertyPath, true);

            // A null value takes its type from the property when that type can hold null (nullable
            // or class), and is otherwise typed as object. A non-null value keeps its runtime
            // type.
            var requestedValueType =
                value == null ?
                (propertyAccess.Type.IsNullableType() || propertyAccess.Type.GetTypeInfo().IsClass ? propertyAccess.Type : typeof(object)) :
                value.GetType();
            Expression requestedValueExpr = Expression.Constant(value, requestedValueType);

            if (forceConvertion)
            {
                var method = typeof(System.Convert).GetMethod("ChangeType", new Type[] { typeof(object), typeof(Type), typeof(IFormatProvider) });

                propertyAccess =
                    Expression.Call(method,
                                    new Expression[]{
                                    Expression.Convert(propertyAccess, typeof(object)),
                                    Expression.Constant(requestedValueExpr.Type, typeof(Type)),
                                    Expression.Constant(null, typeof(IFormatProvider))
                                    });

                // ChangeType returns object, so the result is cast back. A null IFormatProvider
                // means the current culture's formats apply. Conversion failures surface at
                // evaluation time, where the catch added by CreatePredicate turns them into false.
                propertyAccess = Expression.Convert(propertyAccess, requestedValueExpr.Type);
            }

            var isNull = typeof(string).GetMethod("IsNullOrEmpty", new Type[] { typeof(string) });

            switch (filterOperation)
            {
                case FilterOperation.EqualText:
                case FilterOperation.NotEqualText:

                case FilterOperation.Contains:
                case FilterOperation.StartsWith:
                case FilterOperation.EndsWith:

                    #region EqualText / Contains / StartsWith / EndsWith

                    // Text operations need a string operand. Value types call ToString directly,
                    // other reference types map null to an empty string first, and strings map
                    // null or empty to empty. As a result, the later string calls never run on
                    // null.
                    if (!propertyAccess.Type.Equals(typeof(string)))
                    {
                        var callToStringMethod = Expression.Call(propertyAccess, typeof(object).GetMethod("ToString", new Type[0]));

                        if (propertyAccess.Type.GetTypeInfo().IsValueType)
                        {
                            propertyAccess = callToStringMethod;
                        }
                        else
                        {
                            propertyAccess =
                                Expression.Condition(
                                    Expression.Equal(Expression.Convert(propertyAccess, typeof(object)), Expression.Constant(null)),
                                    Expression.Constant(string.Empty),
                                    callToStringMethod);
                        }
                    }
                    else
                    {
                        propertyAccess =
                            Expression.Condition(
                                Expression.Call(isNull, propertyAccess),
                                Expression.Constant(string.Empty),
                                propertyAccess);
                    }

                    var stringValue = value as string;

                    // A null value compares as the empty string. A non-string value compares as
                    // its ToString text.
                    if (stringValue == null)
                    {
                        stringValue = value?.ToString() ?? "";
                    }

                    // Case-insensitive matching upper-cases both sides with the current culture.
                    // The regex below is then built from the upper-cased query.
                    if (!matchCase)
                    {
                        stringValue = stringValue.ToUpper();
                        requestedValueExpr = Expression.Constant(stringValue.ToUpper(), typeof(string));
                        propertyAccess = Expression.Call(propertyAccess, typeof(string).GetMethod("ToUpper", new Type[0]));
                    }

                    if (filterOperation == FilterOperation.Contains || filterOperation == FilterOperation.StartsWith || filterOperation == FilterOperation.EndsWith)
                    {
                        if (matchWholeWord)
                        {
                            var regex = new Regex(GetPatternFromFilterOperation(filterOperation, stringValue));
                            var isMatchMethod = regex.GetType().GetMethod("IsMatch", new Type[] { typeof(string) });
                            lambdaBody = Expression.Call(Expression.Constant(regex), isMatchMethod, new Expression[] { propertyAccess });

                        }
                        else
                        {
                            // Looking the method up by the enum member's name relies on Contains,
                            // StartsWith and EndsWith matching the string methods of the same
                            // names that take one string.
                            lambdaBody =
                                Expression.Call(
                                    propertyAccess,
                                    typeof(string).GetMethod(filterOperation.ToString(), new Type[] { typeof(string) }),
                                        new Expression[] { requestedValueExpr });
                        }

                    }
                    else if (filterOperation == FilterOperation.EqualText)
                    {
                        // string.Equals(string) is ordinal. When matchCase is false, case folding
                        // has already been applied above.
                        var equalsMethod = typeof(string).GetMethod("Equals", new Type[] { typeof(string) });
                        lambdaBody = Expression.Call(propertyAccess, equalsMethod, new Expression[] { requestedValueExpr });
                    }
                    else if (filterOperation == FilterOperation.NotEqualText)
                    {
                        var equalsMethod = typeof(string).GetMethod("Equals", new Type[] { typeof(string) });
                        lambdaBody = Expression.Not(Expression.Call(propertyAccess, equalsMethod, new Expression[] { requestedValueExpr }));
                    }

                    break;

                #endregion EqualText / Contains / StartsWith / EndsWith


                case FilterOperation.Equal:
                case FilterOperation.NotEqual:
                case FilterOperation.GreaterThan:
                case FilterOperation.GreaterThanOrEqual:
                case FilterOperation.LessThan:
                case FilterOperation.LessThanOrEqual:

                    #region Equal / NotEqual / GreaterThan / GreaterThanOrEqual / LessThan / LessThanOrEqual

                    // When the value's type differs from the property's, the value is first
                    // converted if the underlying non-nullable types differ, then cast to the
                    // exact property type. Example: an int 5 against an int? property skips
                    // conversion and becomes a lifted int? constant, so Equal sees matching types.
                    if (requestedValueType != propertyAccess.Type)
                    {
                        if (requestedValueType.GetNonNullableType() != propertyAccess.Type.GetNonNullableType())
                        {
                            value = value.Convert(propertyAccess.Type.GetNonNullableType());
                        }

                        requestedValueExpr = Expression.Convert(Expression.Constant(value), propertyAccess.Type);
                    }

                    if (filterOperation == FilterOperation.Equal)
                    {
                        lambdaBody = Expression.Equal(propertyAccess, requestedValueExpr);
                    }
                    else if (filterOperation == FilterOperation.NotEqual)
                    {
                        lambdaBody = Expression.NotEqual(propertyAccess, requestedValueExpr);
                    }
                    else if (filterOperation == FilterOperation.GreaterThan)
                    {
                        lambdaBody = Expression.GreaterThan(propertyAccess, requestedValueExpr);
                    }
                    else if (filterOperation == FilterOperation.GreaterThanOrEqual)
                    {
                        lambdaBody = Expression.GreaterThanOrEqual(propertyAccess, requestedValueExpr);
                    }
                    else if (filterOperation == FilterOperation.LessThan)
                    {
                        lambdaBody = Expression.LessThan(propertyAccess, requestedValueExpr);
                    }
                    else if (filterOperation == FilterOperation.LessThanOrEqual)
                    {
                        lambdaBody = Expression.LessThanOrEqual(propertyAccess, requestedValueExpr);
                    }

                    break;

                #endregion Equal / NotEqual / GreaterThan / GreaterThanOrEqual / LessThan / LessThanOrEqual


                case FilterOperation.IsOneOf:

                    #region IsOneOf

                                    // A value that is not enumerable gives null here. Each
                                    // non-null element is converted to the property's non-nullable
                                    // type when its type differs. A conversion that throws keeps
                                    // the element unchanged.
                                    var values = (value as IEnumerable)?.Cast<object>()?.Select(i =>
                                    {
                                        if (i != null)
                                        {
                                            try
                                            {
                                                if (i.GetType().GetNonNullableType() != propertyAccess.Type.GetNonNullableType())
                                                {
                                                    i = i.Convert(propertyAccess.Type.GetNonNullableType());
                                                }
                                            }
                                            catch { };
                                        }

                                        return i;
                                    }).ToArray();

                    var isOneOfMethod = typeof(C1DataCollectionEx).GetMethod("IsOneOf", new Type[] { typeof(object[]), typeof(object) });

                    // The property is boxed to object to fit IsOneOf(object[], object).
                    if (propertyAccess.Type != typeof(object))
                    {
                        propertyAccess = Expression.Convert(propertyAccess, typeof(object));
                    }

                    lambdaBody =
                        Expression.Call(
                            isOneOfMethod,
                            new Expression[]{
                                    Expression.Constant(values),
                                    propertyAccess
                            });

                    break;

                    #endregion IsOneOf
            }

            return lambdaBody;
        }

        /// <summary>
        /// Inserts an item to the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert into the collection.</param>
        /// <returns>
        /// The index of the inserted item in the collection or -1.
        /// </returns>
        public override async Task<int> InsertAsync(int index, T item, CancellationToken cancellationToken)
        {
            // With no active filter, visible and source positions coincide.
            if (!IsFiltered || _filterPredicate == null)
            {
                return await base.InsertAsync(index, item, cancellationToken);
            }

            // The visible index is mapped to a source index. 0 goes to the source start, an index
            // at or past the visible count goes to the source end, and any other index goes to the
            // source position of the item now shown there. Example: with Source [a,b,c,d] and
            // visible [a,c], index 1 maps to c's source index 2.
            index = index == 0 ? 0 : index >= InternalList.Count ? Source.Count : Source.IndexOf(InternalList[index]);
            await base.InsertAsync(index, item, cancellationToken);

            // Returns where the item will appear: if it passes, the count of passing source items
            // before its source position, otherwise -1. Continuing the example, a passing x
            // inserted at source position 2 counts only a among [a,b] and returns 1.
            return _filterPredicate(item, index) ? Source.Take(index).Where(_filterPredicate).Count() : -1;
        }

        /// <summary>
        /// Removes an item to the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        /// <returns>A <see cref="Task"/> object.</returns>
        public override Task RemoveAsync(int index, CancellationToken cancellationToken)
        {
            if (!IsFiltered)
            {
                return base.RemoveAsync(index, cancellationToken);
            }

            // The item at the visible index is located in Source with IndexOf, which resolves to
            // the first matching item.
            var item = InternalList[index];
            var sourceIndex = Source.IndexOf(item);

            return base.RemoveAsync(sourceIndex, cancellationToken);
        }

        /// <summary>
        /// Replaces an item at a specific index in the collection. That specified position is overwritten with a new value.
        /// </summary>
        /// <param name="index">The zero-based index of the item to replace.</param>
        /// <param name="item">The new value for the specified index.</param>
        /// <returns>
        /// The index of the replaced item in the collection or -1.
        /// </returns>
        public override async Task<int> ReplaceAsync(int index, T item, CancellationToken cancellationToken)
        {
            if (!IsFiltered)
            {
                return await base.ReplaceAsync(index, item, cancellationToken);
            }

            // The displaced item's source position is found the same way as in RemoveAsync.
            var oldItem = InternalList[index];
            var sourceIndex = Source.IndexOf(oldItem);
            await base.ReplaceAsync(sourceIndex, item, cancellationToken);

            // The position is read from the visible list after the base call. It is -1 when the
            // new item is not in it.
            return InternalList.IndexOf(item);
        }

        /// <summary>
        /// Moves an item at a specific index in the collection to a new position.
        /// </summary>
        /// <param name="fromIndex">The index of the item that is to be moved.</param>
        /// <param name="toIndex">The index of the position to which <paramref name="fromIndex"/> should be moved.</param>
        public override Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken)
        {
            if (!IsFiltered)
            {
                return base.MoveAsync(fromIndex, toIndex, cancellationToken);
            }

            // Both indices must be valid visible positions, since each is used to read an item.
            // The target is expressed as the source position of the item currently shown at
            // toIndex.
            var movedItem = InternalList[fromIndex];
            var sourceIndex = Source.IndexOf(movedItem);

            var itemAboveNewPosition = InternalList[toIndex];
            var sourceIndexBelow = Source.IndexOf(itemAboveNewPosition);

            return base.MoveAsync(sourceIndex, sourceIndexBelow, cancellationToken);
        }

        /// <summary>
        /// Gets a value indicating whether a range of items can be inserted into the collection.
        /// </summary>
        /// <param name="startingIndex">The index on which the range should be inserted.</param>
        /// <param name="items">The items that should be inserted.</param>
        /// <returns></returns>
        public override bool CanInsertRange(int startingIndex, IEnumerable<T> items)
        {
            // Range edits are refused while filtered, because consecutive visible positions need
            // not be consecutive in Source.
            return !IsFiltered && base.CanInsertRange(startingIndex, items);
        }

        /// <summary>
        /// Determines whether a specific range of items can be removed from the collection.
        /// </summary>
        /// <param name="startingIndex">The index on which the range should be removed.</param>
        /// <param name="count">The number of items that should be removed.</param>
        /// <returns></returns>
        public override bool CanRemoveRange(int startingIndex, int count)
        {
            return !IsFiltered && base.CanRemoveRange(startingIndex, count);
        }

        /// <summary>
        /// Gets a value indicating whether a specific range of items can be replaced.
        /// </summary>
        /// <param name="startingIndex">The starting index on which the range should be replaced.</param>
        /// <param name="items">The items that should replace the ones already in the collection.</param>
        /// <returns></returns>
        public override bool CanReplaceRange(int startingIndex, IEnumerable<T> items)
        {
            return !IsFiltered && base.CanReplaceRange(startingIndex, items);
        }

        /// <summary>
        /// Gets a value indicating whether a specific range of items can be moved to a new index.
        /// </summary>
        /// <param name="fromIndex">The starting index of the range that should be moved.</param>
        /// <param name="count">The number of items that should be moved.</param>
        /// <param name="toIndex">The index to for the range move operation.</param>
        /// <returns></returns>
        public override bool CanMoveRange(int fromIndex, int count, int toIndex)
        {
            return !IsFiltered && base.CanMoveRange(fromIndex, count, toIndex);
        }
        #endregion Non-Public methods


        #region Dispose

        /// <summary>
        /// Drops the filter references before the base cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _filterExpression = null;
                _filterPredicate = null;
            }

            base.Dispose(disposing);
        }
        #endregion Dispose

        /// <summary>
        /// Memoises compiled leaf predicates per item type and expression, so repeated filters skip
        /// expression compilation. Entries are added and never removed.
        /// </summary>
        public class FilterCache
        {
            internal bool TryGetValue(Tuple<Type, FilterExpression> pair, out Func<object, int, bool> result)
                => _cache.TryGetValue(pair, out result);

            /// <summary>
            /// Dictionary.Add throws on an existing key. CreatePredicate calls this only after a
            /// miss.
            /// </summary>
            internal void Add(Tuple<Type, FilterExpression> pair, Func<object, int, bool> filterPredicate)
                => _cache.Add(pair, filterPredicate);

            private Dictionary<Tuple<Type, FilterExpression>, Func<object, int, bool>> _cache = new Dictionary<Tuple<Type, FilterExpression>, Func<object, int, bool>>();
        }
    }
}
