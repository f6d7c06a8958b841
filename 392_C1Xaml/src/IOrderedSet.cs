// Joined from the WPF copy (618_C1WPF Interfaces.cs, C1.WPF.IOrderedSet): the ordered set that C1OrderedSet implements
// and the selection events carry.
using System.Collections;
using System.Collections.Generic;

namespace C1.Xaml
{
    public interface IOrderedSet<T> : ICollection<T>, IEnumerable<T>, IEnumerable
    {
        T this[int index] { get; }
        /// <summary>
        /// Bounds are values of T, not positions. The indexer instead takes a position in the set's
        /// order.
        /// </summary>
        void AddRange(T from, T to);
        bool RemoveRange(T from, T to);
    }
}
