/*
 * Presents a filtered view over a source list: a filter expression tree is compiled into a
 * predicate, the matching source items are copied into an internal list, and later source changes
 * are patched into that list instead of refiltering everything. FilterAsync turns a
 * FilterExpression into a delegate through BuildExpressionBody and BuildOperationExpression.
 * RefreshAsync then swaps in the new list under a one-slot semaphore and raises Reset, Count and
 * filter-changed notifications. While no predicate is stored, the internal list is the Source
 * object itself, so each source-change handler and edit method checks that identity first and
 * forwards to the base class. Otherwise edits made through the view translate view indexes into
 * Source indexes before calling the base implementation.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Linq;
using System.Threading;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Globalization;
using C1.Core;

namespace C1.CollectionView
{
    /// <summary>
    /// T must be a reference type so that a Func&lt;object, bool&gt; can be passed where a
    /// Func&lt;T, bool&gt; is expected, and so that items can be tested after an as T cast.
    /// </summary>
    public class C1FilterCollectionView<T> : C1WrapCollectionView<T>
        where T : class
    {
        /// <summary>
        /// Last expression applied by RefreshAsync; it is reused together with the predicate when
        /// the source raises Reset.
        /// </summary>
        private FilterExpression _filterExpression;
        /// <summary>
        /// Compiled form of _filterExpression used by the incremental change handlers and
        /// InsertAsync; it is null while the view is unfiltered.
        /// </summary>
        private Func<T, bool> _filterPredicate;
        /// <summary>
        /// One slot, so only one RefreshAsync at a time builds and swaps the internal list; the
        /// incremental Add, Move, Remove and Replace handlers do not take it.
        /// </summary>
        private SemaphoreSlim _refreshSemaphore = new SemaphoreSlim(1, 1);

        public C1FilterCollectionView(IEnumerable source)
            :base(source)
        {
        }

        /// <summary>
        /// Gets or sets whether to use all CPU cores simultaneously when the filtering runs asynchronously.
        /// </summary>
        public bool UseCPUsInParallel
        {
            // Read only by RefreshAsync, and only when IsThreadSafe is false; it chooses between a
            // sequential LINQ query and a PLINQ query inside Task.Run.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether to perform the filtering synchronously (may block the UI).
        /// </summary>
        public bool IsThreadSafe
        {
            // When true, the Where runs on the caller's thread inside RefreshAsync and
            // UseCPUsInParallel is ignored; when false, filtering moves to Task.Run.
            get;
            set;
        }

        /// <summary>
        /// Gets the internal list with current wrapped items.
        /// When manipulate it directly, make sure to notify about changes by raising CollectionChanged event.
        /// </summary>
        protected new System.Collections.Generic.List<T> InternalList
        {
            get
            {
                // The as cast yields null when the base list is the Source object and Source is
                // not a List<T>, so callers compare base.InternalList with Source before using
                // this property.
                return base.InternalList as System.Collections.Generic.List<T>;
            }
        }

#region Filtering

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Always true.")]
        public override bool CanFilter(FilterExpression filterExpression)
        {
            // Every expression is accepted: node kinds that BuildExpressionBody does not recognise
            // compile to a constant true and keep every item.
            return true;
        }

        /// <inheritdoc />
        public override FilterExpression FilterExpression
        {
            get
            {
                return this._filterExpression;
            }
        }

        /// <inheritdoc />
        public override async Task FilterAsync(FilterExpression filterExpression)
        {
            // A top-level predicate expression is used as it is. Any other expression is compiled
            // with an object-typed parameter so the delegate fits Func<object, bool>, which
            // RefreshAsync receives as Func<T, bool> through delegate contravariance.
            Func<object, bool> func = null;
            FilterPredicateExpression operationExpression = filterExpression as FilterPredicateExpression;
            if (operationExpression != null)
            {
                func = operationExpression.Predicate;
            }
            else
            {
                // The object parameter is cast to this item type so property paths in the filter
                // resolve against the item's real members.
                Type type = GetItemType();
                ParameterExpression param = Expression.Parameter(typeof(object), "dataItem");
                UnaryExpression convertItem = Expression.Convert(param, type);
                var expression = BuildExpressionBody(convertItem, filterExpression);
                // Any exception thrown while an item is evaluated, such as a Convert.ChangeType
                // failure on the forced-conversion path, makes that item fail the filter instead
                // of aborting the whole refresh.
                TryExpression catchEmptyCollection = Expression.TryCatch(expression,
                    Expression.Catch(typeof(Exception), Expression.Constant(false, typeof(bool))));
                var lambda = Expression.Lambda<Func<object, bool>>(catchEmptyCollection, new ParameterExpression[] { param });
                func = lambda.Compile();
            }
            // RefreshAsync waits for the lock only now, after compiling, so a slow compile does not hold it.
            await RefreshAsync(filterExpression, func);
        }

        private async Task RefreshAsync(FilterExpression filterExpression, Func<T, bool> filterPredicate)
        {
            // Waiting here serialises concurrent FilterAsync calls and source Reset events, so two
            // refreshes never replace the list at the same time.
            await _refreshSemaphore.WaitAsync();
            try
            {
                try
                {
                    // IsUpdating stays true from before the list is built until all notifications
                    // have been awaited; the inner finally clears it even if filtering or a
                    // handler throws.
                    IsUpdating = true;

                    // Can postpone the filtering process for a while, but can't copy the collection as it might get modified.
                    base.InternalList = filterPredicate != null
                        ? IsThreadSafe
                            ? Source.Where(filterPredicate).ToList()
                            : await Task.Run(() => !UseCPUsInParallel
                                ? Source.Where(filterPredicate).ToList()
                                : Source.AsParallel().Where(filterPredicate).ToList())
                        : (IReadOnlyList<T>)Source;
                    // A null predicate puts the Source object itself in place as the list, while a
                    // non-null one always produces a fresh list from ToList. So base.InternalList
                    // == Source holds exactly when no predicate is stored. Both fields are updated
                    // only after the new list exists.
                    _filterPredicate = filterPredicate;
                    _filterExpression = filterExpression;
                    // Reset tells listeners to reread the whole list. Awaiting its deferrals lets
                    // asynchronous handlers finish before Count and the filter-changed
                    // notification are raised.
                    var notifyEvent = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Reset);
                    OnCollectionChanged(notifyEvent.EventArgs);
                    await notifyEvent.WaitDeferralsAsync();
                    OnPropertyChanged("Count");
                    OnFilterChanged();
                }
                finally
                {
                    IsUpdating = false;
                }
            }
            finally
            {
                // Released in the outer finally so that a failed refresh does not leave the slot
                // taken and block every later refresh.
                _refreshSemaphore.Release();
            }
        }

        /// <inheritdoc />
        protected override async void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Unfiltered view: the list is Source itself, so the source event already describes
            // the view and is passed on unchanged.
            if (base.InternalList == Source)
            {
                OnCollectionChanged(e);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // The deferral on the source event is held until the finally, keeping it
                        // open while the view is patched and its own listeners' deferrals are
                        // awaited; it is completed even when patching throws.
                        var deferral = e.GetDeferral();
                        try
                        {
                            // The view position is the number of visible items before the
                            // insertion point. Example: Source [a,b,c,d] with a and c visible,
                            // item x added at index 3 and passing; a, b and c are counted, two
                            // pass, so x goes to view index 2.
                            var itemsAdded = e.NewItems.Cast<T>().Where(_filterPredicate).ToList();
                            int index = Source.Take(e.NewStartingIndex).Count(i => _filterPredicate(i));

                            InternalList.InsertRange(index, itemsAdded);

                            var notifyEvent = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, itemsAdded, index);
                            OnCollectionChanged(notifyEvent.EventArgs);
                            await notifyEvent.WaitDeferralsAsync();

                            OnPropertyChanged("Count");
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Move:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            // Only moved items that pass the filter matter. They are taken as one
                            // contiguous run in the view, starting where the first of them
                            // currently sits.
                            var itemsMoved = e.OldItems.Cast<T>().Where(_filterPredicate).ToList();
                            if (itemsMoved.Count > 0)
                            {
                                var itemMoved = itemsMoved[0];
                                var oldIndex = InternalList.IndexOf(itemMoved);
                                InternalList.RemoveRange(oldIndex, itemsMoved.Count);

                                // Source already holds the item at its new place, so the visible
                                // items in front of it give its new view index. The Count is
                                // unchanged by a move and is not renotified.
                                var newIndex = Source.Take(Source.IndexOf(itemMoved)).Count(i => _filterPredicate(i));
                                InternalList.InsertRange(newIndex, itemsMoved);
                                var notifyEvent = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Move, itemsMoved, newIndex, oldIndex);
                                OnCollectionChanged(notifyEvent.EventArgs);
                                await notifyEvent.WaitDeferralsAsync();
                            }
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            // Hidden removed items are dropped first; the visible ones are removed
                            // as one run starting at the view position of the first.
                            var itemsRemoved = e.OldItems.Cast<T>().Where(_filterPredicate).ToList();
                            if (itemsRemoved.Count > 0)
                            {
                                var itemRemoved = itemsRemoved[0];
                                int index = InternalList.IndexOf(itemRemoved);
                                // If the first visible removed item is not found in the view,
                                // nothing is removed and no event is raised.
                                if (index >= 0)
                                {
                                    InternalList.RemoveRange(index, itemsRemoved.Count);

                                    var notifyEvent = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, itemsRemoved, index);
                                    OnCollectionChanged(notifyEvent.EventArgs);
                                    await notifyEvent.WaitDeferralsAsync();

                                    OnPropertyChanged("Count");
                                }
                            }
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Replace:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            // Old and new items are paired by position, only up to the shorter
                            // list. Each tuple holds whether the old item is in the view, the old
                            // item and the new item.
                            var oldCount = e.OldItems.Count;
                            var newCount = e.NewItems.Count;
                            var minCount = Math.Min(oldCount, newCount);

                            List<Tuple<bool, T, T>> changes = new List<Tuple<bool, T, T>>();

                            for (var i = 0; i < minCount; i++)
                            {
                                var removedItem = (T)e.OldItems[i];
                                var addedItem = (T)e.NewItems[i];

                                var index = InternalList.IndexOf(removedItem);
                                changes.Add(new Tuple<bool, T, T>(index != -1, removedItem, addedItem));
                            }

                            // Do as long as there are some changes in sequence of old and new elements.
                            while (changes.Count > 0)
                            {
                                // Pairs whose old and new items are both hidden change nothing in the view.
                                changes.RemoveRange(0, changes.TakeWhile(t => !t.Item1 && !_filterPredicate(t.Item3)).Count());

                                // Deal with sequence of added elements.
                                var addedItems = changes.TakeWhile(t => !t.Item1 && _filterPredicate(t.Item3)).ToList();
                                // Each pass drops leading hidden-to-hidden pairs and then handles
                                // at most one run each of hidden-to-visible, visible-to-visible
                                // and visible-to-hidden pairs. After the drop, the first tuple
                                // always falls into one of those runs, so the loop makes progress
                                // and ends.
                                if (addedItems.Count > 0)
                                {
                                    var itemAdded = addedItems[0].Item3;
                                    // Example: Source [a,b,x,d], where x replaced a hidden item at
                                    // index 2, with a, x and d passing. Take(2) gives a and b, one
                                    // of which passes, so x is inserted at view index 1, turning
                                    // [a,d] into [a,x,d].
                                    var newIndex = Source.Take(Source.IndexOf(itemAdded)).Count(i => _filterPredicate(i));

                                    var newAddedItems = addedItems.Select(t => t.Item3).ToList();
                                    InternalList.InsertRange(newIndex, newAddedItems);

                                    var notifyEvent = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Add, newAddedItems, newIndex);
                                    OnCollectionChanged(notifyEvent.EventArgs);
                                    await notifyEvent.WaitDeferralsAsync();

                                    // The handled run is at the front of changes, so this removes
                                    // it from the front.
                                    changes.RemoveRange(changes.IndexOf(addedItems[0]), addedItems.Count);
                                }

                                // Deal with sequence of replaced elements.
                                var replacedItems = changes.TakeWhile(t => t.Item1 && _filterPredicate(t.Item3)).ToList();
                                if (replacedItems.Count > 0)
                                {
                                    var itemReplaced = replacedItems[0].Item2;
                                    // Each old item is overwritten in place from the view position
                                    // of the first one onward, so the view order and Count stay
                                    // the same.
                                    var index = InternalList.IndexOf(itemReplaced);
                                    var oldReplacedItems = replacedItems.Select(t => t.Item2).ToList();
                                    var newReplacedItems = replacedItems.Select(t => t.Item3).ToList();
                                    for (int i = 0; i < replacedItems.Count; i++)
                                    {
                                        this.InternalList[index + i] = replacedItems[i].Item3;
                                    }

                                    // The new items are given before the old items, matching the
                                    // Replace argument order of the event.
                                    var notifyEvent = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Replace, newReplacedItems, oldReplacedItems);
                                    OnCollectionChanged(notifyEvent.EventArgs);
                                    await notifyEvent.WaitDeferralsAsync();

                                    changes.RemoveRange(changes.IndexOf(replacedItems[0]), replacedItems.Count);
                                }

                                // Deal with sequence of removed elements.
                                var removedItems = changes.TakeWhile(t => t.Item1 && !_filterPredicate(t.Item3)).ToList();
                                if (removedItems.Count > 0)
                                {
                                    var itemRemoved = removedItems[0].Item2;
                                    // Old items that are visible but whose replacements fail the
                                    // filter leave the view as one run starting at the first one's
                                    // position.
                                    var oldIndex = InternalList.IndexOf(itemRemoved);
                                    var oldRemovedItems = removedItems.Select(t => t.Item2).ToList();
                                    InternalList.RemoveRange(oldIndex, oldRemovedItems.Count);

                                    var notifyEvent = NotifyCollectionChangedAsyncEventArgs.Create(NotifyCollectionChangedAction.Remove, oldRemovedItems, oldIndex);
                                    OnCollectionChanged(notifyEvent.EventArgs);
                                    await notifyEvent.WaitDeferralsAsync();

                                    changes.RemoveRange(changes.IndexOf(removedItems[0]), removedItems.Count);
                                }
                            }
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    {
                        var deferral = e.GetDeferral();
                        try
                        {
                            // A Reset from the source gives no item details, so the stored
                            // expression and predicate are reapplied to the whole Source under the
                            // semaphore.
                            await this.RefreshAsync(_filterExpression, _filterPredicate);
                        }
                        finally
                        {
                            deferral.Complete();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Recursively turns a filter tree into a bool expression over param, checking for binary,
        /// not, text, operation and predicate nodes in that order. Anything else, including null,
        /// becomes constant true.
        /// </summary>
        private static Expression BuildExpressionBody(Expression param, FilterExpression filterExpression)
        {
            FilterBinaryExpression binaryExpression = filterExpression as FilterBinaryExpression;

            if (binaryExpression != null)
            {
                if (binaryExpression.FilterCombination == FilterCombination.Or)
                {
                    // Expression.Or and Expression.And on bool operands do not short-circuit, so
                    // both sides are evaluated for every item.
                    return Expression.Or(
                        BuildExpressionBody(param, binaryExpression.LeftExpression),
                        BuildExpressionBody(param, binaryExpression.RightExpression));
                }

                return Expression.And(
                    BuildExpressionBody(param, binaryExpression.LeftExpression),
                    BuildExpressionBody(param, binaryExpression.RightExpression));
            }

            FilterNotExpression notExpression = filterExpression as FilterNotExpression;

            if (notExpression != null)
            {
                Expression notRes = null;
                try
                {
                    // The catch only rethrows, so an InvalidOperationException from the inner
                    // expression reaches the caller unchanged.
                    notRes = Expression.Not(BuildExpressionBody(param, notExpression.NotExpression));
                }
                catch (InvalidOperationException)
                {
                    throw;
                }
                return notRes;
            }

            FilterTextExpression textExpression = filterExpression as FilterTextExpression;

            if (textExpression != null)
            {
                Expression op = null;
                try
                {
                    // The first attempt keeps the property's own type. If building throws
                    // InvalidOperationException, the expression is rebuilt with the property
                    // forced through Convert.ChangeType to the value's type.
                    op = BuildOperationExpression(param, textExpression.FilterPath,
                        textExpression.FilterOperation, textExpression.Value, textExpression.MatchCase, textExpression.MatchWholeWord, false);
                }
                catch (InvalidOperationException)
                {
                    op = BuildOperationExpression(param, textExpression.FilterPath,
                        textExpression.FilterOperation, textExpression.Value, textExpression.MatchCase, textExpression.MatchWholeWord, true);
                }

                return op;

            }

            FilterOperationExpression operationExpression = filterExpression as FilterOperationExpression;

            if (operationExpression != null)
            {
                Expression op = null;
                try
                {
                    // Operation nodes are always built case-sensitive and without whole-word
                    // matching. Example: a string property "42" compared GreaterThan the int 5
                    // first turns 5 into "5", Expression.GreaterThan has no operator for two
                    // strings and throws, and the retry converts the property to int, comparing 42
                    // > 5.
                    op = BuildOperationExpression(param, operationExpression.FilterPath,
                        operationExpression.FilterOperation, operationExpression.Value, false, false, false);
                }
                catch (InvalidOperationException)
                {
                    op = BuildOperationExpression(param, operationExpression.FilterPath,
                        operationExpression.FilterOperation, operationExpression.Value, false, false, true);
                }
                return op;
            }

            FilterPredicateExpression predicateExpression = filterExpression as FilterPredicateExpression;

            if (predicateExpression != null)
            {
                // Reached only for predicates nested inside a binary or not node, because
                // FilterAsync uses a top-level predicate directly.
                Expression pred = null;
                try
                {
                    // Embeds the delegate's target and method directly, so the predicate runs on
                    // the object-typed parameter. A static method has no target and gets no instance.
                    pred = Expression.Call(predicateExpression.Predicate.Target == null ? null : Expression.Constant(predicateExpression.Predicate.Target), predicateExpression.Predicate.GetMethodInfo(), param);
                }
                catch (InvalidOperationException)
                {
                    throw;
                }
                return pred;
            }

            // Unknown node kinds, and a null expression, keep every item.
            return Expression.Constant(true, typeof(bool));
        }

        /// <summary>
        /// The query is regex-escaped so its characters match literally, and each pattern anchors
        /// it at word boundaries. Example: EndsWith with "CAT" matches "THE CAT." because the
        /// optional trailing character absorbs the period. Other operations leave the pattern
        /// empty.
        /// </summary>
        private static String GetPatternFromFilterOperation(FilterOperation operation, String query)
        {
            string pattern = string.Empty;
            query = Regex.Escape(query);

            switch (operation)
            {
                case FilterOperation.Contains:
                    pattern = string.Format(@"\b{0}\b", query);
                    break;
                case FilterOperation.StartsWith:
                    pattern = string.Format(@"^(\b{0}\b)", query);
                    break;
                case FilterOperation.EndsWith:
                    pattern = string.Format(@"(\b{0}(\b|.))$", query);
                    break;
            }

            return pattern;
        }

        private static Expression BuildOperationExpression(Expression param, string propertyPath,
                FilterOperation filterOperation, object value, bool matchCase, bool matchWholeWord, bool forceConvertion)
        {
            Expression expr = null;

            // Operations not listed in the switch below leave this constant false, so they reject
            // every item.
            expr = Expression.Constant(false, typeof(bool));
            Expression propertyAccess = param.GetPropertyPathExpression(propertyPath);

            // With a null value, the constant takes the property's type when that type can hold
            // null, otherwise object. Example: an int? property gives int?, while an int property
            // gives object.
            Type valueType = value == null
                ? (propertyAccess.Type.IsNullableType() || propertyAccess.Type.GetTypeInfo().IsClass ? propertyAccess.Type : typeof(object))
                : value.GetType();

            Expression valueExpr = Expression.Constant(value, valueType);

            if (forceConvertion)
            {
                // The property is boxed, converted to the value's runtime type with a null format
                // provider (the current culture), and then cast back to that type, so both sides
                // of the comparison share a type.
                MethodInfo convertMethod = typeof(Convert).GetMethod("ChangeType", new Type[] { typeof(object), typeof(Type), typeof(IFormatProvider) });
                propertyAccess = Expression.Call(convertMethod,
                        Expression.Convert(propertyAccess, typeof(object)),
                        Expression.Constant(valueExpr.Type, typeof(Type)),
                        Expression.Constant(null, typeof(IFormatProvider)));
                propertyAccess = Expression.Convert(propertyAccess, valueExpr.Type);
            }
            MethodInfo isNullOrEmpty = typeof(string).GetMethod("IsNullOrEmpty", new Type[] { typeof(String) });
            switch (filterOperation)
            {
                case FilterOperation.EqualText:
                case FilterOperation.NotEqualText:
                case FilterOperation.Contains:
                case FilterOperation.StartsWith:
                case FilterOperation.EndsWith:
                    // BuildExpression for text
                    if (!propertyAccess.Type.Equals(typeof(String)))
                    {
                        var directCall = Expression.Call(propertyAccess, typeof(object).GetMethod("ToString", new Type[] { }), null);

                        if (propertyAccess.Type.GetTypeInfo().IsValueType)
                        {
                            propertyAccess = directCall;
                        }
                        else // ToString may return null, avoid it
                        {
                            propertyAccess = Expression.Condition(
                                Expression.Equal(Expression.Convert(propertyAccess, typeof(object)), Expression.Constant(null)),
                                Expression.Constant(string.Empty),
                                directCall);
                        }
                    }
                    else
                    {
                        // A null or empty string becomes string.Empty, so ToUpper, Equals and the
                        // regex never see null.
                        propertyAccess = Expression.Condition(
                            Expression.Call(isNullOrEmpty, propertyAccess),
                            Expression.Constant(string.Empty),
                            propertyAccess);
                    }
                    // A null value compares as an empty string, and a non-string value uses its
                    // ToString text.
                    var textVal = value == null
                        ? ""
                        : (value as string ?? value.ToString());
                    // Case-insensitive matching upper-cases both sides with the culture-sensitive
                    // ToUpper. The regex built below therefore compares upper-cased text with a
                    // case-sensitive pattern.
                    if (!matchCase)
                    {
                        textVal = textVal.ToUpper();
                        valueExpr = Expression.Constant(textVal.ToUpper(), typeof(string));
                        propertyAccess = Expression.Call(propertyAccess, typeof(string).GetMethod("ToUpper", new Type[] { }), null);
                    }
                    if (filterOperation == FilterOperation.Contains ||
                        filterOperation == FilterOperation.StartsWith ||
                        filterOperation == FilterOperation.EndsWith)
                    {
                        if (matchWholeWord)
                        {
                            // The pattern is built from textVal, which was already upper-cased
                            // when matchCase is false. The Regex is created once and embedded as a
                            // constant shared by every item evaluation.
                            var pattern = GetPatternFromFilterOperation(filterOperation, textVal);
                            var regex = new Regex(pattern);
                            var regexIsMatchMethod = regex.GetType().GetMethod("IsMatch", new Type[] { typeof(String) });

                            expr = Expression.Call(Expression.Constant(regex), regexIsMatchMethod, propertyAccess);
                        }
                        else
                        {
                            // The string method is looked up by the enum member's name, so
                            // Contains, StartsWith and EndsWith resolve to the string overloads
                            // that take one string argument.
                            expr = Expression.Call(propertyAccess,
                                            typeof(string).GetMethod(filterOperation.ToString(), new Type[] { typeof(String) }),
                                            valueExpr);
                        }
                    }
                    else if (filterOperation == FilterOperation.EqualText)
                    {
                        // The instance Equals call cannot meet a null receiver, because the guards
                        // above replaced null with an empty string.
                        MethodInfo method = typeof(string).GetMethod("Equals", new Type[] { typeof(String) });

                        expr = Expression.Call(propertyAccess, method, valueExpr);
                    }
                    else if (filterOperation == FilterOperation.NotEqualText)
                    {
                        MethodInfo method = typeof(string).GetMethod("Equals", new Type[] { typeof(String) });

                        expr = Expression.Not(Expression.Call(propertyAccess, method, valueExpr));
                    }
                    break;
                case FilterOperation.Equal:
                case FilterOperation.NotEqual:
                case FilterOperation.GreaterThan:
                case FilterOperation.GreaterThanOrEqual:
                case FilterOperation.LessThan:
                case FilterOperation.LessThanOrEqual:
                    // When only nullability differs, the value is not converted and is just cast
                    // below. Example: value 5 (int) against an int? property becomes
                    // Convert(Constant(5), int?).
                    if (valueType != propertyAccess.Type)
                    {
                        if (valueType.GetNonNullableType() != propertyAccess.Type.GetNonNullableType())
                        {
                            try
                            {
                                value = Convert.ChangeType(value, propertyAccess.Type.GetNonNullableType(), CultureInfo.InvariantCulture);
                            }
                            catch (FormatException ex)
                            {
                                // Only FormatException is rewrapped; as an
                                // InvalidOperationException it makes BuildExpressionBody retry
                                // with forced conversion of the property instead.
                                throw new InvalidOperationException(ex.Message, ex);
                            }
                        }

                        // The constant is cast to the property type so both operands match
                        // exactly, including nullable lifting.
                        valueExpr = Expression.Convert(Expression.Constant(value), propertyAccess.Type);
                    }
                    if (filterOperation == FilterOperation.Equal)
                    {
                        expr = Expression.Equal(propertyAccess, valueExpr);
                    }
                    else if (filterOperation == FilterOperation.NotEqual)
                    {
                        expr = Expression.NotEqual(propertyAccess, valueExpr);
                    }
                    else if (filterOperation == FilterOperation.GreaterThan)
                    {
                        expr = Expression.GreaterThan(propertyAccess, valueExpr);
                    }
                    else if (filterOperation == FilterOperation.GreaterThanOrEqual)
                    {
                        expr = Expression.GreaterThanOrEqual(propertyAccess, valueExpr);
                    }
                    else if (filterOperation == FilterOperation.LessThan)
                    {
                        expr = Expression.LessThan(propertyAccess, valueExpr);
                    }
                    else if (filterOperation == FilterOperation.LessThanOrEqual)
                    {
                        expr = Expression.LessThanOrEqual(propertyAccess, valueExpr);
                    }
                    break;
                case FilterOperation.IsOneOf:
                    // Each non-null candidate is converted to the property's underlying type with
                    // the invariant culture when the types differ. A candidate that fails to
                    // convert is kept unchanged.
                    var values = ((IEnumerable)value).Cast<object>().Select(i =>
                    {
                        if (i != null)
                        {
                            Type iType = i.GetType();
                            try
                            {
                                if (iType.GetNonNullableType() != propertyAccess.Type.GetNonNullableType())
                                    i = Convert.ChangeType(i, propertyAccess.Type.GetNonNullableType(), CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                            }
                        }

                        return i;
                    }).ToArray();

                    // The candidate array and the boxed property value are passed to
                    // C1CollectionViewEx.IsOneOf, whose bool result becomes the filter result.
                    MethodInfo converMethod = typeof(C1CollectionViewEx).GetMethod("IsOneOf", new Type[] { typeof(object[]), typeof(object) });

                    if (propertyAccess.Type != typeof(object))
                        propertyAccess = Expression.Convert(propertyAccess, typeof(object));

                    expr = Expression.Call(converMethod,
                        Expression.Constant(values),
                        propertyAccess);
                    break;
            }

            return expr;
        }

        #endregion

#region Modifying

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Wil be checked later in CollectionView.")]
        public override async Task<int> InsertAsync(int index, object item)
        {
            // Unfiltered view: view indexes are Source indexes, so the base call handles it
            // directly.
            if (base.InternalList == Source)
            {
                return await base.InsertAsync(index, item);
            }

            // View index 0 maps to Source index 0, a view index at or past the end appends to
            // Source, and any other index maps to the Source position of the view item currently
            // there, placing the new item just before it.
            if (index == 0)
            {
                index = 0;
            }
            else if (index >= InternalList.Count)
            {
                index = Source.Count;
            }
            else
            {
                index = Source.IndexOf(InternalList[index]);
            }

            await base.InsertAsync(index, item);

            // The return value is the item's view position, or -1 if it fails the filter. Example:
            // Source [a,b,c] with b hidden and insert at view index 1: c is at Source index 2, and
            // a and b precede it with one visible, so 1 is returned.
            if (this._filterPredicate(item as T))
            {
                int indexToReturn = Source.Take(index).Where(i => _filterPredicate(i)).Count();
                return indexToReturn;
            }
            return -1;
        }

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Wil be checked later in CollectionView.")]
        public override Task RemoveAsync(int index)
        {
            if (base.InternalList == Source)
            {
                return base.RemoveAsync(index);
            }

            // The view item is located in Source by IndexOf, which finds its first equal
            // occurrence there.
            var itemToRemove = this.InternalList[index];
            var indexInSource = Source.IndexOf(itemToRemove);
            return base.RemoveAsync(indexInSource);
        }

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Wil be checked later in CollectionView.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Wil be checked later in CollectionView.")]
        public override Task ReplaceAsync(int index, object item)
        {
            if (base.InternalList == Source)
            {
                return base.ReplaceAsync(index, item);
            }

            // The item currently at the view index is located in Source, and the new item is
            // passed to the base call at that Source position.
            var itemToRemove = this.InternalList[index];
            var indexInSource = Source.IndexOf(itemToRemove);
            return base.ReplaceAsync(indexInSource, item);
        }

        /// <inheritdoc />
        public override Task MoveAsync(int fromIndex, int toIndex)
        {
            if (base.InternalList == Source)
            {
                return base.MoveAsync(fromIndex, toIndex);
            }

            // Both endpoints are translated by locating the view items at fromIndex and toIndex in
            // Source, so the move lands at the Source position of the item that was at toIndex.
            var itemToRemove = this.InternalList[fromIndex];
            var indexInSourceFrom = Source.IndexOf(itemToRemove);
            itemToRemove = this.InternalList[toIndex];
            var indexInSourceTo = Source.IndexOf(itemToRemove);
            return base.MoveAsync(indexInSourceFrom, indexInSourceTo);
        }
#endregion
    }
}
