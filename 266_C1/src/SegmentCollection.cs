using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Ordered list of path steps. It wraps a List, so the order of Add is the order the steps are
/// drawn. Duplicates and nulls are accepted, as List accepts them.
/// </summary>
internal sealed class SegmentCollection : IList<PathCommand>
{
    #region fields
    private List<PathCommand> _segments;
    #endregion

    #region public
    public SegmentCollection()
    {
        _segments = new List<PathCommand>();
	}

	public PathCommand LastSegment
	{
		// Throws ArgumentOutOfRangeException when the list is empty, so check Count first.
		get { return _segments[_segments.Count - 1]; }
	}
	#endregion

    #region implement IList
    //
	// Summary:
	//     Determines the index of a specific item in the System.Collections.Generic.IList`1.
	//
	// Parameters:
	//   item:
	//     The object to locate in the System.Collections.Generic.IList`1.
	//
	// Returns:
	//     The index of item if found in the list; otherwise, -1.
	public int IndexOf(PathCommand item)
	{
		return _segments.IndexOf(item);
	}
	//
	// Summary:
	//     Inserts an item to the System.Collections.Generic.IList`1 at the specified index.
	//
	// Parameters:
	//   index:
	//     The zero-based index at which item should be inserted.
	//
	//   item:
	//     The object to insert into the System.Collections.Generic.IList`1.
	//
	// Exceptions:
	//   System.ArgumentOutOfRangeException:
	//     index is not a valid index in the System.Collections.Generic.IList`1.
	public void Insert(int index, PathCommand item)
	{
		_segments.Insert(index, item);
	}
	//
	// Summary:
	//     Removes the System.Collections.Generic.IList`1 item at the specified index.
	//
	// Parameters:
	//   index:
	//     The zero-based index of the item to remove.
	//
	// Exceptions:
	//   System.ArgumentOutOfRangeException:
	//     index is not a valid index in the System.Collections.Generic.IList`1.
	public void RemoveAt(int index)
	{
		_segments.RemoveAt(index);
	}
	//
	// Summary:
	//     Gets or sets the element at the specified index.
	//
	// Parameters:
	//   index:
	//     The zero-based index of the element to get or set.
	//
	//
	// Returns:
	//     The element at the specified index.
	//
	// Exceptions:
	//   System.ArgumentOutOfRangeException:
	//     index is not a valid index in the System.Collections.Generic.IList`1.
	public PathCommand this[int index]
	{
		get
		{
			return _segments[index];
		}
		set
		{
			_segments[index] = value;
		}
	}
	//
	// Summary:
	//     Adds an item to the System.Collections.Generic.ICollection`1.
	//
	// Parameters:
	//   item:
	//     The object to add to the System.Collections.Generic.ICollection`1.
	public void Add(PathCommand item)
	{
		_segments.Add(item);
	}
	//
	// Summary:
	//     Removes all items from the System.Collections.Generic.ICollection`1.
	public void Clear()
	{
		_segments.Clear();
	}
	//
	// Summary:
	//     Determines whether the System.Collections.Generic.ICollection`1 contains a specific
	//     value.
	//
	// Parameters:
	//   item:
	//     The object to locate in the System.Collections.Generic.ICollection`1.
	//
	// Returns:
	//     true if item is found in the System.Collections.Generic.ICollection`1; otherwise,
	//     false.
	public bool Contains(PathCommand item)
	{
		return _segments.Contains(item);
	}
	//
	// Summary:
	//     Copies the elements of the System.Collections.Generic.ICollection`1 to an System.Array,
	//     starting at a particular System.Array index.
	//
	// Parameters:
	//   array:
	//     The one-dimensional System.Array that is the destination of the elements copied
	//     from System.Collections.Generic.ICollection`1. The System.Array must have zero-based
	//     indexing.
	//
	//   arrayIndex:
	//     The zero-based index in array at which copying begins.
	//
	// Exceptions:
	//   System.ArgumentNullException:
	//     array is null.
	//
	//   System.ArgumentOutOfRangeException:
	//     arrayIndex is less than 0.
	//
	//   System.ArgumentException:
	//     The number of elements in the source System.Collections.Generic.ICollection`1
	//     is greater than the available space from arrayIndex to the end of the destination
	//     array.
	public void CopyTo(PathCommand[] array, int arrayIndex)
	{
		_segments.CopyTo(array, arrayIndex);
	}
	//
	// Summary:
	//     Gets the number of elements contained in the System.Collections.Generic.ICollection`1.
	//
	// Returns:
	//     The number of elements contained in the System.Collections.Generic.ICollection`1.
	public int Count
	{
		get
		{
			return _segments.Count;
		}
	}
	//
	// Summary:
	//     Gets a value indicating whether the System.Collections.Generic.ICollection`1
	//     is read-only.
	//
	// Returns:
	//     true if the System.Collections.Generic.ICollection`1 is read-only; otherwise,
	//     false.
	public bool IsReadOnly
	{
		get
		{
			// The collection can always be changed.
			return false;
		}
	}
	//
	// Summary:
	//     Removes the first occurrence of a specific object from the System.Collections.Generic.ICollection`1.
	//
	// Parameters:
	//   item:
	//     The object to remove from the System.Collections.Generic.ICollection`1.
	//
	// Returns:
	//     true if item was successfully removed from the System.Collections.Generic.ICollection`1;
	//     otherwise, false. This method also returns false if item is not found in the
	//     original System.Collections.Generic.ICollection`1.
	public bool Remove(PathCommand item)
	{
		// Removes only the first item that PathCommand.Equals matches.
		return _segments.Remove(item);
	}
	//
	// Summary:
	//     Returns an enumerator that iterates through the collection.
	//
	// Returns:
	//     A System.Collections.Generic.IEnumerator`1 that can be used to iterate through
	//     the collection.
	public IEnumerator<PathCommand> GetEnumerator()
	{
		return _segments.GetEnumerator();
	}

	/// <summary>
	/// Non-generic enumerator for IEnumerable callers. It walks the same list in the same order.
	/// </summary>
	IEnumerator IEnumerable.GetEnumerator()
	{
		return _segments.GetEnumerator();
	}
	#endregion
}
