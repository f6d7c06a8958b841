using System;
using System.Threading.Tasks;

namespace C1.CollectionView
{
    /// <summary>
    /// Provides methods for filtering collection view items.
    /// </summary>
    public interface ISupportFiltering
    {
        /// <summary>
        /// Checks if collection supports filtering by current filter expression
        /// </summary>
        /// <returns>True if can filter, false otherwise (collection view may switch to manual filter mode).</returns>
        bool CanFilter(FilterExpression filterExpression);

        /// <summary>
        /// Filter expression used for all collections methods
        /// </summary>
        FilterExpression FilterExpression { get; }

        /// <summary>
        /// Filter collection using provided expression. Can't be null.
        /// </summary>
        Task FilterAsync(FilterExpression filterExpression);

        /// <summary>
        /// Occurs when <see cref="FilterExpression"/> property changes.
        /// </summary>
        event EventHandler FilterChanged;
    }
}
