using C1.Core;
using System;
using System.Linq.Expressions;
using System.Text;

namespace C1.CollectionView
{
    /// <summary>
    /// Describes the way a <see cref="ICollectionView{T}"/> will sort its data.
    /// </summary>
    public class SortDescription
    {
        /// <summary>
        /// Initializes a new instance of SortDescription class.
        /// </summary>
        /// <param name="sortPath">The field with the values to sort by.</param>
        public SortDescription(string sortPath)
            : this(sortPath, SortDirection.Ascending)
        {
        }

        /// <summary>
        /// Initializes a new instance of SortDescription class.
        /// </summary>
        /// <param name="sortPath">The field with the values to sort by.</param>
        /// <param name="direction">The direction.</param>
        public SortDescription(string sortPath, SortDirection direction)
        {
            // The path is not checked here; an invalid path only surfaces when the sort expression
            // is built.
            SortPath = sortPath;
            Direction = direction;
        }

        /// <summary>
        /// Gets the field with the values to sort by.
        /// </summary>
        public string SortPath { get; private set; }
        /// <summary>
        /// Gets the sort order.
        /// </summary>
        public SortDirection Direction { get; private set; }

        /// <summary>
        /// Translates the <see cref="SortDescription"/> to a lambda expression that can be used in sort operations.
        /// </summary>
        /// <typeparam name="T">Type of the element of the collection.</typeparam>
        /// <returns>Converted expression.</returns>
        public Expression<Func<T, object>> GetSortExpression<T>()
        {
            var param = Expression.Parameter(typeof(T), "dataItem");
            var propertyAccess = param.GetPropertyPathExpression(SortPath);
            // Boxing to IComparable lets different property types share one Func<T, object> shape.
            // A property whose type does not implement IComparable fails when sorted, not here.
            return Expression.Lambda<Func<T, object>>(Expression.Convert(propertyAccess, typeof(IComparable)), param);
        }
    }
}
