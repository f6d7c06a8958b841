/*
 * Stores a long, mostly empty list as a tree of fixed-length object arrays, so only partitions
 * that hold non-null items take memory. An index is split into base-_partitionLength digits by
 * GetIndexArray, one digit per level, and GetItem and SetItem walk that path; a missing subtree
 * reads as default(T), and nodes are allocated only when a non-null value is written. Insertions
 * first raise _count and deepen the tree, then Shift moves later items up. Removals Erase the
 * range, Shrink later items down, then lower _count and drop levels. Most public list members
 * funnel into the indexer, InsertRange and RemoveRange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataCollection
{
    public sealed class C1DynamicList<T> : IReadOnlyList<T>, IList<T>, IList, IDisposable
    {
        /// <summary>
        /// Slot count of every node array and the base of the index digits.
        /// </summary>
        private int _partitionLength;
        /// <summary>
        /// Top node, null while nothing is stored. Inner levels hold child object[] nodes, the last
        /// level holds the items, and an empty slot is null.
        /// </summary>
        private object[] _root;
        /// <summary>
        /// Logical length. It can exceed the number of stored items, because empty slots still
        /// count and read as default(T).
        /// </summary>
        private int _count;
        /// <summary>
        /// Number of tree levels, kept equal to GetDepth(_count) by the constructor, InsertRange,
        /// RemoveRange and Clear.
        /// </summary>
        private int _depth;

        public C1DynamicList() : this(0) { }

        /// <summary>
        /// Creates count empty slots without allocating anything. _root stays null until a non-null
        /// value is written.
        /// </summary>
        public C1DynamicList(int count, int partitionLength = 1000)
        {
            _partitionLength = partitionLength;
            _count = count;
            _depth = GetDepth(count);
        }

        #region Properties

        public int Count { get { return _count; } }
        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException(nameof(index));

                // The path has _depth digits. For example, with a partition length of 10 and depth
                // 2, index 37 becomes [3,7].
                var indexArray = GetIndexArray(index);
                return GetItem(_root, indexArray, 0);
            }
            set
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException(nameof(index));

                var indexArray = GetIndexArray(index);
                // SetItem may allocate _root and any inner nodes on the path, so the returned root
                // is stored back.
                _root = SetItem(_root, indexArray, 0, value);
            }
        }
        
        public bool IsReadOnly { get { return false; } }
        public bool IsFixedSize { get { return false; } }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return this; } }
        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = (T)value;
            }
        }

        #endregion

        #region Methods (public)

        public C1DynamicList<T> Clone()
        {
            var clone = new C1DynamicList<T>(Count, _partitionLength);
            clone._root = Clone(_root, 0);
            return clone;
        }

        /// <summary>
        /// Copies the node structure level by level. At the leaf level, Array.CopyTo copies the
        /// item references themselves, so reference-type items are shared with the source list.
        /// </summary>
        private object[] Clone(object[] array, int depth)
        {
            if (array == null) return null;
            var clonedArray = new object[_partitionLength];
            if (depth < _depth - 1)
            {
                for (int i = 0; i < _partitionLength; i++)
                {
                    if (array[i] is object[] tmp)
                        clonedArray[i] = Clone(tmp, depth + 1);
                }
            }
            else
            {
                array.CopyTo(clonedArray, 0);
            }
            return clonedArray;
        }
        
        public void Add(T item)
        {
            Insert(Count, item);
        }

        public int Add(object value)
        {
            Add((T)value);
            return IndexOf(value);
        }

        public void Clear()
        {
            _count = 0;
            _root = null;
            _depth = 0;
        }

        public bool Contains(object value)
        {
            return Contains((T)value);
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        public void Insert(int index, object value)
        {
            Insert(index, (T)value);
        }

        public void Insert(int index, T item)
        {
            InsertRange(index, new[] { item });
        }

        public void Remove(object value)
        {
            Remove((T)value);
        }

        public bool Remove(T item)
        {
            var index = IndexOf(item);
            if (index < 0)
                return false;

            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            RemoveRange(index, 1);
        }

        /// <summary>
        /// Results at or past Count are rejected. Such a match can only come from an empty slot
        /// beyond the end, which can happen when searching for null.
        /// </summary>
        public int IndexOf(T item)
        {
            var indexArray = IndexOf(_root, 0, item);
            var index = indexArray == null ? -1 : GetIndexFromIndexArray(indexArray.ToArray());
            return index < Count ? index : -1;
        }

        public int IndexOf(object value)
        {
            return IndexOf((T)value);
        }

        /// <summary>
        /// Depth-first search that returns the digit path of the first match, most significant
        /// digit first, or null. Missing subtrees are skipped, so empty slots under them are never
        /// matched.
        /// </summary>
        private int[] IndexOf(object[] array, int depth, object item)
        {
            if (array == null) return null;
            for (int i = 0; i < array.Length; i++)
            {
                if (depth == _depth - 1)
                {
                    // Items are matched with object.Equals, so value types and types that
                    // override Equals match copies that are equal.
                    if (Equals(array[i], item)) return new[] { i };
                }
                else
                {
                    var indexArray = IndexOf((object[])array[i], depth + 1, item);
                    // Prepends this level's digit, so a match at [3,7] under p = 10 is turned into
                    // index 37 by GetIndexFromIndexArray.
                    if (indexArray != null) return new[] { i }.Concat(indexArray).ToArray();
                }
            }
            return null;
        }

        public void InsertRange(int startingIndex, IEnumerable<T> newItems)
        {
            // The sequence is materialized once, because it is read for its count and then by
            // index.
            var items = newItems as IReadOnlyList<T> ?? newItems.ToList();
            
            // Opens an empty gap of items.Count slots at startingIndex. Null items are then
            // skipped, because their slots are already empty.
            InsertRange(startingIndex, items.Count);

            for (int i = 0; i < items.Count; i++)
            {
                T item = items[i];
                if (item != null)
                    this[startingIndex + i] = item;
            }
        }

        /// <summary>
        /// _count and _depth are raised before shifting, because shifted items can land past the
        /// old capacity of p^_depth.
        /// </summary>
        public void InsertRange(int startingIndex, int count)
        {
            _count += count;
            int depth = GetDepth(_count);

            if (depth > _depth)
            {
                while (depth > _depth)
                {
                    var oldRoot = _root;
                    // Wrapping the old root as child 0 keeps every existing path valid, since all
                    // old indices are below p^old depth and get a leading digit of 0. A null root
                    // simply becomes a node with an empty first slot.
                    _root = new object[_partitionLength];
                    _root[0] = oldRoot;
                    _depth += 1;
                }
            }

            Shift(startingIndex, count);
        }

        public void RemoveRange(int startingIndex, int count)
        {
            if (startingIndex + count > Count)
                throw new ArgumentOutOfRangeException(nameof(count));

            // Erase empties the range, then Shrink moves every later item down by count. Shrink is
            // called before _count is lowered, so its bound check still sees the old length.
            Erase(startingIndex, count);
            Shrink(startingIndex + count, count);
            _count -= count;

            int depth = GetDepth(_count);
            // After shrinking, all items sit below the new count and therefore inside child 0.
            // Unwrapping child 0 per level removes the levels that are no longer needed.
            while (depth < _depth)
            {
                _root = _root?[0] as object[];
                _depth -= 1;
            }
        }

        /// <summary>
        /// Empties slots without moving anything or changing Count. Those indices then read as
        /// default(T).
        /// </summary>
        public void ClearRange(int startingIndex, int count)
        {
            Erase(startingIndex, count);
        }

        /// <summary>
        /// Snapshots the items through the indexer, closes the gap, and reopens one at newIndex,
        /// which refers to positions after the removal. For example, [a,b,c,d] with
        /// MoveRange(0,2,1) becomes [b,c,d,_], then [b,c,_,d], and finally [b,c,a,d]. Count is
        /// unchanged, so depth is too.
        /// </summary>
        public void MoveRange(int oldIndex, int newIndex, int count)
        {
            var items = Enumerable.Range(oldIndex, count).Select(index => this[index]).ToList();
            Erase(oldIndex, count);
            Shrink(oldIndex + count, count);
            Shift(newIndex, count);

            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (item != null)
                    this[newIndex + i] = item;
            }
        }
        
        /// <summary>
        /// Copying stops at the end of the destination instead of throwing. Empty slots are written
        /// as default(T).
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            for (int i = 0; i < Count; i++)
            {
                if (i + index >= array.Length)
                    break;

                array.SetValue(this[i], i + index);
            }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
            {
                if (i + arrayIndex >= array.Length)
                    break;

                array[i + arrayIndex] = this[i];
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return GetItems().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IEnumerable<T> GetItems()
        {
            foreach (var tuple in GetItems(false))
                yield return tuple.Item2;
        }

        /// <summary>
        /// from and to are clamped to the list. With onlyNonNullItems, the tree walk skips empty
        /// slots and absent subtrees. Otherwise every index in range is yielded, with default(T)
        /// for empty slots.
        /// </summary>
        public IEnumerable<Tuple<int, T>> GetItems(bool onlyNonNullItems = false, int? from = null, int? to = null)
        {
            int fromIndex = Math.Max(0, from ?? 0);
            if (fromIndex >= Count)
                yield break;

            int toIndex = Math.Min(Count - 1, to ?? Count - 1);

            if (onlyNonNullItems)
            {
                foreach (var tupple in GetItems(_root, GetIndexArray(fromIndex), GetIndexArray(toIndex), 0))
                    yield return tupple;
            }
            else
            {
                for (int i = fromIndex; i <= toIndex; i++)
                    yield return Tuple.Create(i, this[i]);
            }
        }

        /// <summary>
        /// For each child after the first, the zero-padded path is passed as the lower bound, so
        /// the walk starts at that child's first slot. For example, with p = 10 and a range of 37
        /// to 52, this yields 37..39, 40..49 and 50..52.
        /// </summary>
        private IEnumerable<Tuple<int, T>> GetItems(object[] array, int[] fromIndexArray, int[] toIndexArray, int depth)
        {
            if (array == null)
                yield break;

            int fromIndex = fromIndexArray[depth];
            // The upper digit limits this level only when all higher digits of both bounds agree.
            // Otherwise the walk runs to the partition's last slot.
            int toIndex = SamePartition(fromIndexArray, toIndexArray, depth) ? toIndexArray[depth] : _partitionLength - 1;
            for (int i = fromIndex; i <= toIndex; i++)
            {
                var item = array[i];
                var indexArray = CreateIndexArray(fromIndexArray, i, depth);

                if (depth == fromIndexArray.Length - 1)
                {
                    if (item != null)
                        yield return Tuple.Create(GetIndexFromIndexArray(indexArray), (T)item);
                }
                else
                {
                    foreach (var tupple in GetItems((object[])item, i == fromIndex ? fromIndexArray : indexArray, toIndexArray, depth + 1))
                        yield return tupple;
                }
            }
        }

        private bool SamePartition(int[] fromIndexArray, int[] toIndexArray, int depth)
        {
            for (int i = 0; i < depth; i++)
            {
                if (fromIndexArray[i] != toIndexArray[i])
                    return false;
            }
            return true;
        }
        
        /// <summary>
        /// Reads through the indexer, so empty slots reach match as default(T), and the indexer
        /// throws once startIndex + i reaches Count.
        /// </summary>
        public int FindIndex(int startIndex, int count, Predicate<T> match)
        {
            for (int i = 0; i < count; i++)
            {
                var item = this[startIndex + i];
                if (match(item))
                    return startIndex + i;
            }
            return -1;
        }

        #endregion

        #region Methods (private)

        /// <summary>
        /// Smallest depth whose capacity p^depth holds count. For example, with p = 10, a count of
        /// 11 needs depth 2.
        /// </summary>
        private int GetDepth(int count)
        {
            if (count == 0) return 0;
            if (count == 1) return 1;

            double r = Math.Log(count, _partitionLength);
            return (int)Math.Ceiling(r);
        }

        /// <summary>
        /// Digits are filled from the last level upward, so the most significant digit comes first.
        /// For example, with p = 10 and depth 3, index 437 becomes [4,3,7].
        /// </summary>
        private int[] GetIndexArray(int index)
        {
            var indexArray = new int[_depth];
            for (int depth = _depth - 1; depth >= 0; depth--)
            {
                indexArray[depth] = index % _partitionLength;
                index /= _partitionLength;
            }
            return indexArray;
        }

        /// <summary>
        /// A missing node or a slot that is not a T yields default(T).
        /// </summary>
        private T GetItem(object[] array, int[] indexArray, int depth)
        {
            if (array == null)
                return default(T);

            int index = indexArray[depth];
            if (depth == indexArray.Length - 1)
                return array[index] is T item ? item : default(T);

            if (array[index] is object[] tmp)
                return GetItem(tmp, indexArray, depth + 1);

            return default(T);
        }

        /// <summary>
        /// Returns the node so the caller can store a newly allocated one. Writing null where no
        /// node exists allocates nothing.
        /// </summary>
        private object[] SetItem(object[] array, int[] indexArray, int depth, T value)
        {
            if (array == null)
            {
                if (value == null)
                    return null;

                array = new object[_partitionLength];
            }

            int index = indexArray[depth];
            if (depth == indexArray.Length - 1)
                array[index] = value;
            else
                array[index] = SetItem((object[])array[index], indexArray, depth + 1, value);

            return array;
        }

        private void Erase(int startingIndex, int count)
        {
            var indexArray = GetIndexArray(startingIndex);
            _root = Erase(_root, indexArray, 0, count);
        }

        /// <summary>
        /// Each later child gets the original count minus the distance from startingIndex to that
        /// child's first slot. For example, with p = 10, a start of 37 and a count of 15, child 3
        /// clears 7..9, child 4 has 12 left and is dropped whole, child 5 clears 50..51, and child
        /// 6 stops the loop. A node left with no non-null slot returns null, so its parent drops
        /// it.
        /// </summary>
        private object[] Erase(object[] array, int[] indexArray, int depth, int count)
        {
            if (array == null) return null;

            int index = indexArray[depth];
            if (depth == indexArray.Length - 1)
            {
                if (index == 0 && count >= _partitionLength) return null;

                for (int i = index; i < Math.Min(_partitionLength, index + count); i++)
                    array[i] = null;

                if (array.All(item => item == null))
                    return null;

                return array;
            }

            for (int i = index; i < _partitionLength; i++)
            {
                var indexArray2 = i == index ? indexArray : CreateIndexArray(indexArray, i, depth);
                var count2 = count - (i == index ? 0 : GetIndexFromIndexArray(indexArray2) - GetIndexFromIndexArray(indexArray));
                if (count2 <= 0) break;
                array[i] = Erase(array[i] as object[], indexArray2, depth + 1, count2);
            }

            if (array.All(item => item == null))
                return null;

            return array;
        }

        private void Shift(int startingIndex, int count)
        {
            int index = startingIndex;
            var indexArray = GetIndexArray(index);
            Shift(_root, indexArray, 0, count);
        }

        /// <summary>
        /// Walks slots from last to first, so each item moves to a slot that has already been
        /// emptied. Moving in ascending order would overwrite items not yet moved.
        /// </summary>
        private void Shift(object[] array, int[] indexArray, int depth, int count)
        {
            if (array == null) return;

            int index = indexArray[depth];
            for (int i = _partitionLength - 1; i >= index; i--)
            {
                if (depth == indexArray.Length - 1)
                {
                    var item = array[i];
                    if (item != null)
                    {
                        array[i] = null;
                        var indexArray2 = SumIndex(CreateIndexArray(indexArray, i, depth), count);
                        // _root is non-null here, so SetItem updates it in place and its return
                        // value can be ignored.
                        SetItem(_root, indexArray2, 0, (T)item);
                    }
                }
                else
                {
                    var indexArray2 = i == index ? indexArray : CreateIndexArray(indexArray, i, depth);
                    Shift(array[i] as object[], indexArray2, depth + 1, count);
                }
            }
        }

        private void Shrink(int startingIndex, int count)
        {
            int index = startingIndex;
            if (index >= Count) return;
            var indexArray = GetIndexArray(index);
            Shrink(_root, indexArray, 0, count);
        }

        /// <summary>
        /// Walks slots in ascending order, so each item moves down into a slot that was erased or
        /// already vacated.
        /// </summary>
        private void Shrink(object[] array, int[] indexArray, int depth, int count)
        {
            if (array == null) return;

            int index = indexArray[depth];
            for (int i = index; i < _partitionLength; i++)
            {
                if (depth == indexArray.Length - 1)
                {
                    var item = array[i];
                    if (item != null)
                    {
                        array[i] = null;
                        var indexArray2 = SumIndex(CreateIndexArray(indexArray, i, depth), -count);
                        SetItem(_root, indexArray2, 0, (T)item);
                    }
                }
                else
                {
                    var indexArray2 = i == index ? indexArray : CreateIndexArray(indexArray, i, depth);
                    Shrink(array[i] as object[], indexArray2, depth + 1, count);
                }
            }
        }

        /// <summary>
        /// Converts the path to a flat index, offsets it, and converts back, which lets a move
        /// cross partition boundaries.
        /// </summary>
        private int[] SumIndex(int[] indexArray, int count)
        {
            int index = GetIndexFromIndexArray(indexArray);
            return GetIndexArray(index + count);
        }

        /// <summary>
        /// Sums each digit times p raised to its place. For example, [3,7] with p = 10 gives 37.
        /// </summary>
        private int GetIndexFromIndexArray(int[] indexArray)
        {
            int index = 0;
            for (int i = 0; i < indexArray.Length; i++)
            {
                index += indexArray[i] * (int)Math.Pow(_partitionLength, indexArray.Length - i - 1);
            }
            return index;
        }

        /// <summary>
        /// Gives the path of the first slot under child index at this level. For example, [3,7]
        /// with index 4 at depth 0 gives [4,0].
        /// </summary>
        private int[] CreateIndexArray(int[] indexArray, int index, int depth)
        {
            var newIndexArray = new int[indexArray.Length];
            indexArray.CopyTo(newIndexArray, 0);
            newIndexArray[depth] = index;
            for (int i = depth + 1; i < indexArray.Length; i++)
                newIndexArray[i] = 0;
            return newIndexArray;
        }

        #endregion
        
        /// <summary>
        /// Only the storage is released. Count stays, so in-range reads afterwards return
        /// default(T).
        /// </summary>
        public void Dispose()
        {
            _root = null;
        }
    }
}
