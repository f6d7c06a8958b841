using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace C1.Data
{
	/// <summary>
	/// Describes a view capable of filtering items.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IItemFilter<T>
	{
		/// <summary>
		/// Gets the expression used for filtering.
		/// </summary>
		Expression<System.Func<T, bool>> Expression { get; }
		/// <summary>
		/// Answers if the item passes the filter.
		/// </summary>
		bool PassesFilter(T item);
	}

    /// <summary>
    /// Represents a result for a query.
    /// </summary>
    /// <typeparam name="T">The type of the entity which query returns.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IQueryResult<T>
    {
        /// <summary>
        /// Gets the status of the query.
        /// </summary>
        QueryResultState State { get; }

        /// <summary>
        /// Gets the result of the query.
        /// </summary>
        System.Collections.ObjectModel.ReadOnlyCollection<T> Items { get; }

        /// <summary>
        /// Gets the total count of the query results without considering Skip and Take.
        /// </summary>
        int TotalItemCount { get; }

        /// <summary>
        /// Occurs when the execution of query has completed.
        /// </summary>
        event System.Action Finished;

        /// <summary>
        /// Gets the exception when the execution of query failed.
        /// </summary>
        System.Exception Error { get; }

        /// <summary>
        /// Gets the validationerror of the execution.
        /// </summary>
        System.Collections.Generic.IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> ValidationErrors { get; }

        /// <summary>
        /// Cancels the execution of the query if it is pending.
        /// </summary>
        void Cancel();
    }

    /// <summary>
    /// Sort key component that can compare items locally and apply the same ordering to a remote
    /// query.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IRemoteQueryOrderKey<T> : C1.LiveLinq.IKeyComponent<T>, C1.LiveLinq.IKeyComponent
    {
        IComparer<T> CreateComparer(CultureInfo locale);
        /// <summary>
        /// useThenBy adds this key as a secondary ordering after an earlier key.
        /// </summary>
        IRemoteQuery<T> OrderBy(IRemoteQuery<T> query, bool useThenBy);
    }

    /// <summary>
    /// Composable remote query; each operator returns a query and the query runs only on Execute.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IRemoteQuery<T>
    {
        /// <summary>
        /// When set, the result reports the total count regardless of Skip and Take.
        /// </summary>
        bool IncludeTotalCount { get; set; }
        /// <summary>
        /// Results arrive through the callback; the cancel action is returned through the out
        /// parameter.
        /// </summary>
        void Execute(QueryCallback<T> callback, out System.Action cancel);
        IRemoteQuery<T> Where(Expression<System.Func<T, bool>> predicate);
        IRemoteQuery<T> Include(string relationName);
        IRemoteQuery<T> OrderBy<TKey>(Expression<System.Func<T, TKey>> keySelector, bool ascending, bool useThenBy);
        IRemoteQuery<T> Skip(int count);
        IRemoteQuery<T> Take(int count);
    }
}
