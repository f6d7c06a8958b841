/*
 * Lets the user build a filter as a chain of CombinationExpression links for one property, and
 * turns that chain into a query expression. The CombinationExpressions list is the flat form of a
 * nested tree: each link holds the next link as a nested expression. AddCombinationExpression and
 * RemoveCombinationExpression keep the list and the nesting in step, and the Expression setter
 * rebuilds the list by flattening an incoming tree. The Expression getter prunes the tree to
 * entries that hold a value. ApplyFilterWithDelayAsync debounces value changes, so only the last
 * call within Delay raises ValueChanged.
 */
using C1.DataCollection;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Represents a base filter supports the given property to be compared to the given value.
    /// </summary>
    public abstract class ConditionalFilter : Filter
    {
        /// <summary>
        /// Token source of the pending delayed apply; it is replaced by each new call, which
        /// cancels the earlier one.
        /// </summary>
        private CancellationTokenSource _deferFilteringCts;

        FilterOperation _defaultFilterOperation;

        /// <summary>
        /// <para>Gets or sets a delay after filter when <see cref="Filter.Value"/> will be changed.</para>
        /// </summary>
        public TimeSpan Delay { get; set; } = TimeSpan.FromMilliseconds(300);

        /// <summary>
        /// Gets an array of expressions that represent query strings to refine searching inside the <see cref="CollectionViewFilter"/>.
        /// </summary>
        public ObservableCollection<CombinationExpression> CombinationExpressions { get; } = new ObservableCollection<CombinationExpression>();

        /// <summary>
        /// Gets or sets the default <see cref="FilterOperation"/> that will be applied to user input as a query filter.
        /// </summary>
        public virtual FilterOperation DefaultFilterOperation
        {
            get
            {
                return _defaultFilterOperation;
            }
            set
            {
                void UpdateOperationExpressions(FilterOperation filterOperation)
                {
                    foreach (CombinationExpression combination in CombinationExpressions)
                    {
                        // Only links whose first operation still has no value pick up the new
                        // default, so operations on entries the user has filled in stay as they
                        // are.
                        if (combination.Expressions
                            .FirstOrDefault() is OperationExpression firstExpression
                            && firstExpression.Value == null)
                        {
                            firstExpression.FilterOperation = filterOperation;
                        }
                    }
                }

                // Validation runs before any link is touched, so an unsupported value leaves the
                // links and the stored default unchanged.
                if (!SupportedFilterOperations.Contains(value))
                {
                    throw new InvalidOperationException($"{nameof(FilterOperation)}.{value} is not supported by {GetType().Name} filter." +
                        $" Supported values: {string.Join(",", SupportedFilterOperations)}.");
                }

                UpdateOperationExpressions(value);

                SetField(ref _defaultFilterOperation, value);
            }
        }

        /// <summary>
        /// When overridden in a derived class, gets an array of the supported default filter operations to work with.
        /// </summary>
        public abstract FilterOperation[] SupportedFilterOperations { get; }

        /// <summary>
        /// The base filter returns null; subclasses return their own empty value, such as NaN or
        /// "", which FetchValidExpressions also treats as empty.
        /// </summary>
        internal virtual object DefaultValue => null;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionalFilter"/> class. Initializes a new instance of the <see cref="Filter"/> class. Allows to setup property name and auto-generating state of this filter.
        /// </summary>
        public ConditionalFilter() : base("", false)
        {
            // The list starts with one empty link, and Reset and RemoveCombinationExpression put
            // one back, so these paths never leave the list empty.
            CombinationExpressions.Add(new CombinationExpression());
        }
        #endregion



        /// <summary>
        /// Notifies that Value changed, then raises ValueChanged; the applyFilter flag is passed on
        /// in the event arguments.
        /// </summary>
        internal void ApplyFilter(bool applyFilter = false)
        {
            OnPropertyChanged(nameof(Value));
            OnValueChanged(new ValueChangedEventArgs() { ApplyFilter = applyFilter });
        }

        internal async Task ApplyFilterWithDelayAsync(bool applyFilter = false)
        {
            // Debounce: cancelling the earlier source makes its pending Task.Delay throw
            // TaskCanceledException, so only the newest call reaches ApplyFilter.
            if (_deferFilteringCts != null)
            {
                _deferFilteringCts.Cancel();
                _deferFilteringCts = null;
            }

            try
            {
                using (var cts = new CancellationTokenSource())
                {
                    _deferFilteringCts = cts;

                    var token = cts.Token;
                    // With the default Delay of 300 ms, three calls 100 ms apart apply once, 300
                    // ms after the third.
                    await Task.Delay(Delay, token);
                    token.ThrowIfCancellationRequested();

                   ApplyFilter(applyFilter);

                    // Cleared after a successful apply so a later call has nothing to cancel; the
                    // using block then disposes the source.
                    _deferFilteringCts = null;

                    return;
                }
            }
            catch (TaskCanceledException)
            { }
        }

        /// <inheritdoc/>
        public override void Reset(bool applyFilter = false)
        {
            CombinationExpressions.Clear();
            CombinationExpressions.Add(new CombinationExpression());
            OnValueChanged(new ValueChangedEventArgs() { ApplyFilter = applyFilter });
        }

        /// <summary>
        /// Gets or sets query filter for collection view item entities.
        /// </summary>
        public override Expression Expression
        {
            get
            {
                if (CombinationExpressions.Count > 0)
                {
                    // Only the first link's first operation decides whether anything is returned.
                    // If it has no value, an empty combination comes back even when later links
                    // hold values.
                    OperationExpression firstExpression = (OperationExpression)CombinationExpressions[0].Expressions
                            .FirstOrDefault(t => t is OperationExpression);
                    if (firstExpression != null && firstExpression.Value != null)
                    {
                        return FetchValidExpressions(CombinationExpressions[0]);
                    }
                    else
                    {
                        return new CombinationExpression();
                    }
                }
                return null;
            }
            set
            {
                // All three branches replace the whole chain, flatten nested links into the list,
                // then let a subclass drop invalid links.
                if (value is CombinationExpression combinationExpression)
                {
                    CombinationExpressions.Clear();
                    CombinationExpressions.Add(combinationExpression);
                    FlattenCombinationExpressions(combinationExpression);
                    ValidateCombinationExpressions();
                }
                else if (value is TextExpression textExpression)
                {
                    CombinationExpression combination = new CombinationExpression();
                    combination.Expressions.Add(new OperationExpression()
                    {
                        FilterOperation = textExpression.FilterOperation,
                        PropertyName = textExpression.PropertyName,
                        Value = textExpression.Value
                    });
                    CombinationExpressions.Clear();
                    CombinationExpressions.Add(combination);
                    FlattenCombinationExpressions(combination);
                    ValidateCombinationExpressions();
                }
                else if (value is OperationExpression operationExpression)
                {
                    CombinationExpression combination = new CombinationExpression();
                    combination.Expressions.Add(operationExpression);
                    CombinationExpressions.Clear();
                    CombinationExpressions.Add(combination);
                    FlattenCombinationExpressions(combination);
                    ValidateCombinationExpressions();
                }
                else
                {
                    // Any other value, null included, resets to one empty link without applying
                    // the filter.
                    Reset();
                }
            }
        }

        /// <summary>
        /// No-op here. DateTimeOffsetFilter overrides it to remove links whose value cannot be
        /// shown in its offset.
        /// </summary>
        private protected virtual void ValidateCombinationExpressions()
        {
        }


        internal void RemoveCombinationExpression(CombinationExpression expression)
        {
            int index = CombinationExpressions.IndexOf(expression);
            // With a single link there is nothing to reconnect, so it is swapped for a fresh empty
            // link rather than leaving the list empty.
            if (CombinationExpressions.Count == 1)
            {
                CombinationExpressions.Clear();
                CombinationExpressions.Add(new CombinationExpression());
            }
            else if (index == CombinationExpressions.Count - 1)
            {
                // The previous link holds the last link as a nested expression, so it must drop
                // that reference too.
                CombinationExpressions[CombinationExpressions.Count - 2].RemoveExpression(expression);
                CombinationExpressions.Remove(expression);
            }
            else if (index == 0)
            {
                CombinationExpressions.Remove(expression);
            }
            else if (index >= 1)
            {
                // Middle link: for chain A→B→C, removing B makes A drop B and adopt C, leaving the
                // list as A, C with the nesting still connected.
                CombinationExpression previous = CombinationExpressions[index - 1];
                Expression expr = previous.Expressions
                    .FirstOrDefault(item => item is CombinationExpression);

                if (expr != null)
                {
                    previous.RemoveExpression(expr);
                }

                expr = expression.Expressions
                    .FirstOrDefault(item => item is CombinationExpression);

                if (expr != null)
                {
                    previous.AddExpression(expr);
                    expression.RemoveExpression(expr);
                }

                CombinationExpressions.Remove(expression);
            }
        }

        internal CombinationExpression AddCombinationExpression()
        {
            CombinationExpression combExp = new CombinationExpression();
            // The new link is nested into the current last link and appended, so list order
            // matches nesting depth.
            CombinationExpressions[CombinationExpressions.Count - 1].AddExpression(combExp);
            CombinationExpressions.Add(combExp);
            return combExp;
        }

        private CombinationExpression FetchValidExpressions(CombinationExpression expression)
        {
            // Builds a pruned copy; the source tree is not modified, and FilterCombination is
            // carried over at each level.
            CombinationExpression validCombinationExpressions = new CombinationExpression()
            {
                FilterCombination = expression.FilterCombination
            };
            // ToArray takes a copy first, so the loop iterates over a snapshot of the expressions.
            foreach (Expression itemExpression in expression.Expressions.ToArray())
            {
                if (itemExpression is CombinationExpression combExpr)
                {
                    CombinationExpression childExpressions = FetchValidExpressions(combExpr);
                    // A nested combination is kept only if something valid survives inside it;
                    // empty sub-trees disappear.
                    if (childExpressions.Expressions.Count != 0)
                    {
                        validCombinationExpressions.Expressions.Add(childExpressions);
                    }
                }
                else if (itemExpression is OperationExpression opExpr && opExpr.Value != null)
                {
                    // An operation is dropped when its value is null, a NaN double or an empty
                    // string. For example, values 5, NaN and "" keep only 5.
                    if ((!(opExpr.Value is double d) || !double.IsNaN(d)) && (opExpr.Value is not string s || !string.IsNullOrEmpty(s)))
                    {
                        validCombinationExpressions.Expressions.Add(opExpr);
                    }
                }
            }
            return validCombinationExpressions;
        }

        internal OperationExpression FindOrCreateOperationExpression(CombinationExpression expression)
        {
            if (expression.Expressions.Count == 0)
            {
                // An empty link gets an operation on this filter's property with the current
                // default operation, so editors always have something to bind to.
                expression.AddExpression(new OperationExpression() { PropertyName = PropertyName, FilterOperation = DefaultFilterOperation });
            }
            // Returns null when the first expression is a CombinationExpression rather than an
            // operation.
            return expression.Expressions[0] as OperationExpression;
        }

        private void FlattenCombinationExpressions(CombinationExpression expression)
        {
            bool isCombExprFound = false;
            // Follows the first nested combination at each level and appends it, turning the tree
            // into the list form used elsewhere.
            while (expression != null)
            {
                expression = expression.Expressions.Find(
                    t => t is CombinationExpression) as CombinationExpression;
                if (expression is not null)
                {
                    isCombExprFound = true;
                    CombinationExpressions.Add(expression);
                }
            }
            // A chain ending in a link with one operation followed by a second operation is
            // normalized: that second operation is moved into a new nested link of its own.
            if (CombinationExpressions[^1].Expressions.Count == 2 &&
                CombinationExpressions[^1].Expressions[^1] is OperationExpression exprs)
            {

                CombinationExpressions[^1].RemoveExpression(exprs);
                CombinationExpression exor = new CombinationExpression();
                exor.Expressions.Add(exprs);
                CombinationExpressions[^1].AddExpression(exor);
                CombinationExpressions.Add(exor);
            }
            else if (!isCombExprFound)
            {
                // A flat root with no nested links is split into a chain. For example, root [a, b,
                // c] becomes root [a], then link [b], then link [c], each new link copying the
                // root's FilterCombination.
                Expression[] expressions = CombinationExpressions[0].Expressions.ToArray();
                for (int i = 1, count = expressions.Length; i < count; i++)
                {
                    var expr = expressions[i];
                    CombinationExpressions[0].RemoveExpression(expr);
                    CombinationExpression combExpr = new CombinationExpression();
                    combExpr.Expressions.Add(expr);
                    combExpr.FilterCombination = CombinationExpressions[0].FilterCombination;
                    CombinationExpressions[^1].AddExpression(combExpr);
                    CombinationExpressions.Add(combExpr);
                }
            }
        }
    }
}
