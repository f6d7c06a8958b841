using System.Linq;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using C1.Core;

namespace C1.DataCollection
{
    /// <summary>
    /// Provides <see cref="C1DataCollection{T}"/> extension methods for compatibility with awaiter-based event handlers that need to await for a method before event is handled. The extension methods are used automatically.
    /// </summary>
    public static class C1DataCollectionEx
    {
        /// <summary>
        /// Sorts the items in the <see cref="IDataCollection{T}"/>.
        /// </summary>
        /// <typeparam name="T">Type of the data collection items.</typeparam>
        /// <param name="dataCollection">The enumerable object containing item to sort.</param>
        /// <param name="sortPath">A lambda expression that computes SortDescription.PropertyPath.</param>
        /// <param name="sortDirection">The direction in which to sort the collection.</param>
        public static async Task SortAsync<T>(this C1DataCollection<T> dataCollection, Expression<Func<T, object>> sortPath, SortDirection sortDirection = SortDirection.Ascending) where T : class
        {
            // The lambda is reduced to a property path string, so only a member access chain such
            // as x => x.Name gives a usable path.
            await dataCollection.SortAsync(sortPath.GetPropertyPath(), sortDirection);
        }

        /// <summary>
        /// Filters the items in the <see cref="IDataCollection{T}"/>.
        /// </summary>
        /// <typeparam name="T">Type of the data collection items.</typeparam>
        /// <param name="dataCollection">The enumerable object containing item to filter.</param>
        /// <param name="filterPath">A lambda expression that computes FilterDescription.PropertyPath.</param>
        /// <param name="filterOperation">Filtering operation.</param>
        /// <param name="value">Value to filter against.</param>
        public static async Task FilterAsync<T>(this C1DataCollection<T> dataCollection, Expression<Func<T, object>> filterPath, FilterOperation filterOperation, object value) where T : class
        {
            // The path comes from the expression and the value is passed on as given for the
            // filter operation to compare.
            await dataCollection.FilterAsync(filterPath.GetPropertyPath(), filterOperation, value);
        }

        /// <summary>
        /// Groups the items in the <see cref="C1DataCollection{T}"/>.
        /// </summary>
        /// <typeparam name="T">Type of the data collection items.</typeparam>
        /// <param name="dataCollection">The data collection containing item to group.</param>
        /// <param name="groupPath">A lambda expression that computes GroupDescription.PropertyPath.</param>
        public static async Task GroupAsync<T>(this C1DataCollection<T> dataCollection, Expression<Func<T, object>> groupPath) where T : class
        {
            // Groups by the property path read from the expression, like the sort and filter
            // helpers.
            await dataCollection.GroupAsync(groupPath.GetPropertyPath());
        }

        /// <summary>
        /// A small helper on a hot path, so it is marked for inlining.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static bool IsOneOf(object[] array, object elem)
        {
            // Two nulls count as a match; otherwise Equals is called on the array element. A null
            // array gives false rather than throwing, and so does an empty one.
            return array != null && array.Any(item => item == null && elem == null || item != null && item.Equals(elem));
        }
    }
}
