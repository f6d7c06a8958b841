/*
 * Holds a sequence of numeric lengths in a tree of Node objects whose children sit in arrays of up
 * to _partitionLength slots. A flat index is turned into one slot per tree level by GetIndexArray.
 * That path is then passed, starting at _root and level 0, to recursive overloads that read,
 * write, shift, shrink or erase. Add, Insert, RemoveAt and Clear all reduce to InsertRange or
 * RemoveRange. TotalLength asks GetOffset for the offset at Count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace C1.DataCollection;

/// <summary>
/// Fixes the element type to double and passes every argument straight to the generic constructor.
/// </summary>
public class C1LengthList : C1LengthList<double>
{
    public C1LengthList(int count, double defaultLength, int partitionLength = 1000) : base(count, defaultLength, partitionLength)
    {
    }
}

public partial class C1LengthList<T> : IReadOnlyList<T>, IList<T>, IDisposable
    where T : struct, INumber<T>
{
    /// <summary>
    /// A tree node that carries a value of type T and an untyped child array.
    /// </summary>
    private class Node
    {
        public T Length { get; internal set; }

        public object[] Array { get; internal set; }
    }

    /// <summary>
    /// Number of slots per level, which is the base used to split an index into digits.
    /// </summary>
    private int _partitionLength;
    private int _count;
    private T _defaultLength;
    private Node _root;
    /// <summary>
    /// Number of levels, and so the length of every index array built by GetIndexArray.
    /// </summary>
    private int _depth;

    public int Count => _count;

    /// <summary>
    /// Both accessors check the index against Count before walking the tree, so out-of-range
    /// indexes never reach the recursive code.
    /// </summary>
    public T this[int index]
    {
        get
        {
            if (index < 0 || index >= Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            var indexArray = GetIndexArray(index);
            return GetItem(_root, indexArray, 0);
        }
        set
        {
            if (index < 0 || index >= Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            SetItem(index, value);
        }
    }

    public T TotalLength => GetOffset(Count);

    public T SetItem(int index, T value)
    {
        var indexArray = GetIndexArray(index);
        return SetItem(_root, indexArray, 0, value);
    }
    public bool IsReadOnly => false;

    public void Add(T item)
    {
        Insert(Count, item);
    }

    public void Insert(int index, T item)
    {
        InsertRange(index, new[] { item });
    }

    public void RemoveAt(int index)
    {
        RemoveRange(index, 1);
    }

    public void Clear()
    {
        RemoveRange(0, Count);
    }

    /// <summary>
    /// When the destination array is too short, copying stops at its end without throwing.
    /// </summary>
    public void CopyTo(T[] array, int arrayIndex)
    {
        for (int i = 0; i < Count; i++)
        {
            if (i + arrayIndex >= array.Length)
            {
                break;
            }
            array[i + arrayIndex] = this[i];
        }
    }

    public void InsertRange(int startingIndex, IEnumerable<T> newItems)
    {
        // A list that is already an IReadOnlyList is used as is, and any other sequence is
        // enumerated once into a List.
        var items = newItems as IReadOnlyList<T>
            ?? newItems.ToList();
        // The empty slots are opened first, and then each value is written through the indexer.
        InsertRange(startingIndex, items.Count);
        for (int i = 0; i < items.Count; i++)
        {
            this[startingIndex + i] = items[i];
        }
    }

    public T ClearRange(int startingIndex, int count)
    {
        return Erase(startingIndex, count);
    }

    public void MoveRange(int oldIndex, int newIndex, int count)
    {
        // The values are captured before Erase runs so they can be written back at the new
        // position.
        var clip = Enumerable.Range(oldIndex, count).Select(index => this[index]).ToList();
        Erase(oldIndex, count);
        Shrink(oldIndex + count, count);
        Shift(newIndex, count);
        for (int i = 0; i < clip.Count; i++)
        {
            this[newIndex + i] = clip[i];
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public IEnumerator<T> GetEnumerator()
    {
        return GetItems().GetEnumerator();
    }

    private IEnumerable<T> GetItems()
    {
        for (int i = 0; i < Count; i++)
        {
            yield return this[i];
        }
    }

    /// <summary>
    /// Splits the index into base-_partitionLength digits, with the most significant digit first.
    /// For example, with 1000 slots and depth 2, index 1234 becomes [1, 234].
    /// </summary>
    private int[] GetIndexArray(int index)
    {
        var indexArray = new int[_depth];
        for (int i = _depth - 1; i >= 0; i--)
        {
            indexArray[i] = index % _partitionLength;
            index /= _partitionLength;
        }
        return indexArray;
    }

    private int[] SumIndex(int[] indexArray, int count)
    {
        var index = GetIndexFromIndexArray(indexArray);
        return GetIndexArray(index + count);
    }

    /// <summary>
    /// Reverses GetIndexArray, so [1, 234] gives 1*1000 + 234 = 1234.
    /// </summary>
    private int GetIndexFromIndexArray(int[] indexArray)
    {
        var index = 0;
        for (int i = 0; i < indexArray.Length; i++)
        {
            index += indexArray[i] * (int)Math.Pow(_partitionLength, indexArray.Length - i - 1);
        }
        return index;
    }

    /// <summary>
    /// Builds the first path inside the subtree at the given level, so [1, 234] with index 5 at
    /// level 0 becomes [5, 0].
    /// </summary>
    private int[] CreateIndexArray(int[] indexArray, int index, int depth)
    {
        var newIndexArray = new int[indexArray.Length];
        indexArray.CopyTo(newIndexArray, 0);
        newIndexArray[depth] = index;
        for(int i = depth + 1; i < indexArray.Length; i++)
        {
            newIndexArray[i] = 0;
        }
        return newIndexArray;
    }

    /// <summary>
    /// Builds the last path inside the subtree, so [1, 234] at level 0 becomes [1, 999] with 1000
    /// slots.
    /// </summary>
    private int[] CreateLastIndexArray(int[] indexArray, int depth)
    {
        var newIndexArray = new int[indexArray.Length];
        indexArray.CopyTo(newIndexArray, 0);
        for (int i = depth + 1; i < indexArray.Length; i++)
        {
            newIndexArray[i] = _partitionLength - 1;
        }
        return newIndexArray;
    }

    private int GetDepth(int count)
    {
        if (count == 0)
        {
            return 0;
        }
        else if (count == 1)
        {
            return 1;
        }
        // Gives the smallest number of levels whose capacity covers count: with 1000 slots, 1000
        // needs 1 level and 1001 needs 2.
        return (int)Math.Ceiling(Math.Log(count, _partitionLength));
    }

    private void Shift(int startingIndex, int count)
    {
        var indexArray = GetIndexArray(startingIndex);
        Shift(_root, indexArray, 0, count);
    }

    private void Shrink(int startingIndex, int count)
    {
        // A start at or past the end leaves nothing after it to close up.
        if (startingIndex >= Count)
        {
            return;
        }
        var indexArray = GetIndexArray(startingIndex);
        Shrink(_root, indexArray, 0, count);
    }

    private T Erase(int startingIndex, int count)
    {
        var indexArray = GetIndexArray(startingIndex);
        return Erase(_root, indexArray, 0, count);
    }
    public void Dispose()
    {
        // Only the root is replaced with a new empty node, while _count and _depth keep their
        // values.
        _root = new Node();
    }
}
