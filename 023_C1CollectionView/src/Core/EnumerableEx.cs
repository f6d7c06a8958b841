// Written for the build from its callers in 324_C1DataCollection: the C1.Core list helpers (index of
// an item in a read-only list, cancellable enumeration, runs of consecutive indexes) and the value
// conversion the filters use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace C1.Core
{
    /// <summary>
    /// A run of consecutive indexes.
    /// </summary>
    public struct Sequence
    {
        public Sequence(int index, int length)
        {
            Index = index;
            Length = length;
        }

        public int Index { get; }

        public int Length { get; }
    }

    /// <summary>
    /// Read-only list helpers.
    /// </summary>
    public static class IReadOnlyListEx
    {
        /// <summary>
        /// Gets the index of the first item equal to the given one, or -1.
        /// </summary>
        public static int IndexOf<T>(this IReadOnlyList<T> list, T item)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (EqualityComparer<T>.Default.Equals(list[i], item))
                    return i;
            }
            return -1;
        }
    }

    /// <summary>
    /// Enumeration helpers.
    /// </summary>
    public static class EnumerableEx
    {

        /// <summary>
        /// Enumerates the items, throwing <see cref="OperationCanceledException"/> once the token is cancelled.
        /// </summary>
        public static IEnumerable<T> WithCancellation<T>(this IEnumerable<T> source, CancellationToken cancellationToken)
        {
            foreach (var item in source)
            {
                cancellationToken.ThrowIfCancellationRequested();
                yield return item;
            }
        }

        /// <summary>
        /// Splits the indexes, in ascending order, into runs of consecutive indexes.
        /// </summary>
        public static IEnumerable<Sequence> GetSequences(this IEnumerable<int> indexes)
        {
            int start = 0, length = 0;
            foreach (var index in indexes.Distinct().OrderBy(i => i))
            {
                if (length > 0 && index == start + length)
                {
                    length++;
                    continue;
                }
                if (length > 0)
                    yield return new Sequence(start, length);
                start = index;
                length = 1;
            }
            if (length > 0)
                yield return new Sequence(start, length);
        }

        /// <summary>
        /// Sorts the items by the key on all CPUs (PLINQ) into a new list. PLINQ OrderBy is not
        /// stable, so items with equal keys are ordered by their position in the source.
        /// </summary>
        internal static List<T> ToListSortedInParallel<T>(this IEnumerable<T> source, Func<T, object> keySelector, bool descending)
        {
            var positioned = source.Select((item, position) => new { item, position }).AsParallel();
            var ordered = descending ? positioned.OrderByDescending(x => keySelector(x.item)) : positioned.OrderBy(x => keySelector(x.item));
            return ordered.ThenBy(x => x.position).Select(x => x.item).ToList();
        }

        /// <summary>
        /// Converts a value to the given type (enums by name or number), with the invariant culture.
        /// </summary>
        public static object Convert(this object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            type = type.GetNonNullableType();
            if (type.GetTypeInfo().IsEnum)
                return value is string text ? Enum.Parse(type, text, true) : Enum.ToObject(type, value);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
