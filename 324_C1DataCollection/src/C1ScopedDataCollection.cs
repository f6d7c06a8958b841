/*
 * Narrows a wrapped collection's sort, group and filter state to one property path. The getters
 * show only the descriptions or filter parts that target PropertyPath, and the Can* checks reject
 * anything outside it. The async operations splice the new scoped entries into the full base
 * state, so settings for other paths are kept.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// Represents a scoped view of the collection.
    /// </summary>
    /// <typeparam name="T">The type of the items in the collection</typeparam>
    public class C1ScopedDataCollection<T> : C1WrapDataCollection<T>
        where T : class
    {
        /// <summary>
        /// Creates a new instance of the <see cref="C1ScopedDataCollection{T}"/> class.
        /// </summary>
        public C1ScopedDataCollection(IEnumerable source, string propertyPath) : base(source)
        {
            PropertyPath = propertyPath;
        }


        /// <summary>
        /// Gets or sets the property path that represents the scope.
        /// </summary>
        public string PropertyPath { get; set; }


        /// <inheritdoc/>
        public override IReadOnlyList<SortDescription> SortDescriptions
        {
            get
            {
                // The filter is applied on each read, so the base collection can still hold
                // descriptions for other paths; they are hidden here, not removed.
                return base.SortDescriptions.Where(sd => sd.SortPath == PropertyPath).ToArray();
            }
        }

        /// <summary>
        /// Determines if the sort descriptions can be applied to the collection.
        /// </summary>
        /// <param name="sortDescriptions">The sort descriptions.</param>
        /// <returns></returns>
        public override bool CanSort(params SortDescription[] sortDescriptions)
        {
            // Only an empty array, which clears this scope, or exactly one description on
            // PropertyPath passes. A null array, or two descriptions even on PropertyPath, returns
            // false before the base check runs.
            return ((sortDescriptions != null && sortDescriptions.Length == 0)
                || (sortDescriptions != null && sortDescriptions.Length == 1 && sortDescriptions[0].SortPath == PropertyPath))
                && base.CanSort(sortDescriptions);
        }

        /// <inheritdoc/>
        public override Task SortAsync(SortDescription[] sortDescriptions, CancellationToken cancellationToken = default)
        {
            // With base sorts [A, P] and PropertyPath P, sorting by [P desc] passes [A, P desc] to
            // the base: other paths keep their order and the scoped entries go last.
            return base.SortAsync(Replace(base.SortDescriptions, sortDescriptions), cancellationToken);
        }

        private SortDescription[] Replace(IReadOnlyList<SortDescription> sortDescriptions1, SortDescription[] sortDescriptions2)
        {
            return sortDescriptions1.Where(sd => sd.SortPath != PropertyPath).Concat(sortDescriptions2).ToArray();
        }


        /// <inheritdoc/>
        public override IReadOnlyList<GroupDescription> GroupDescriptions
        {
            get
            {
                return base.GroupDescriptions.Where(sd => sd.GroupPath == PropertyPath).ToArray();
            }
        }

        /// <inheritdoc/>
        public override bool CanGroup(params GroupDescription[] groupDescriptions)
        {
            // A null array compares as null, not false, so it passes and is turned into an empty
            // array. A non-empty array passes only if every group path equals PropertyPath, so
            // several groups on the path are allowed.
            if(groupDescriptions?.All(gd => gd.GroupPath == PropertyPath) != false)
            {
                return base.CanGroup(groupDescriptions ?? new GroupDescription[] { });
            }
            return false;
        }

        /// <inheritdoc/>
        public override Task GroupAsync(GroupDescription[] groupDescriptions, CancellationToken cancellationToken = default)
        {
            // Groups on other paths keep their place and the new scoped groups are appended after
            // them.
            return base.GroupAsync(Replace(base.GroupDescriptions, groupDescriptions), cancellationToken);
        }

        private GroupDescription[] Replace(IReadOnlyList<GroupDescription> groupDescriptions1, GroupDescription[] groupDescriptions2)
        {
            return groupDescriptions1.Where(gd => gd.GroupPath != PropertyPath).Concat(groupDescriptions2).ToArray();
        }


        /// <inheritdoc/>
        public override FilterExpression FilterExpression
        {
            get => base.FilterExpression.GetExpresssionInScope(PropertyPath);
        }

        /// <inheritdoc/>
        public override bool CanFilter(FilterExpression filterExpression)
        {
            // A null filter is accepted because it clears this scope.
            return (filterExpression == null || filterExpression.IsExpresssionInScope(PropertyPath)) && base.CanFilter(filterExpression);
        }

        /// <inheritdoc/>
        public override Task FilterAsync(FilterExpression filterExpression, CancellationToken cancellationToken = default)
        {
            // The base filter loses its parts for PropertyPath and the new expression is
            // And-combined with what is left, so filters on other paths survive.
            var expression = base.FilterExpression.ReplaceExpressionInScope(PropertyPath, filterExpression);
            return base.FilterAsync(expression, cancellationToken);
        }
    }
}
