using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.WPF
{
	/// <summary>
	/// Represents ordered collection of integers.
	/// </summary>
	public class C1OrderedSet : IOrderedSet<int>
	{
		// storage
		List<Range<int>> ranges;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1OrderedSet"/> class.
		/// </summary>
		public C1OrderedSet()
		{
			ranges = new List<Range<int>>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1OrderedSet"/> class with specified set.
		/// </summary>
		/// <param name="set">Specified set.</param>
		public C1OrderedSet(C1OrderedSet set)
			: this()
		{
			// Copies each range, so the two sets share no Range instances.
			foreach (Range<int> range in set.ranges)
			{
				ranges.Add(new Range<int>(range.LowerBound, range.UpperBound));
			}
		}

		/// <summary>
		/// Gets the value associated with an index in ordered set.
		/// </summary>
		/// <param name="index">The index to get.</param>
		/// <returns>The value associated with an index in ordered set.</returns>
		public int this[int index]
		{
			// Maps a position to a value across the ranges. For ranges [2..4] and [10..11], index
			// 3 gives 10. An index past the end returns -1.
			get
			{
				int start = 0;
				foreach (Range<int> range in ranges)
				{
					int len = range.Length;
					if (start + len > index)
					{
						return index - start + range.LowerBound;
					}
					start += len;
				}
				return -1;
			}
		}

		#region ICollection<int> Members

		/// <summary>
		/// Adds a specified item to an ordered set.
		/// </summary>
		/// <param name="item">Specified item.</param>
		public void Add(int item)
		{
			Add(new Range<int>(item, item));
		}

		/// <summary>
		/// Add the range to a set.
		/// </summary>
		/// <param name="range">The range to add to a set.</param>
		internal void Add(Range<int> range)
		{
			ranges.Add(range);
			Coalesce();
			JoinRanges();
		}

		/// <summary>
		/// Adds the elements of the specified set to the ordered set.
		/// </summary>
		/// <param name="set">The specified set.</param>
		public void Add(C1OrderedSet set)
		{
			foreach (Range<int> range in set.ranges)
			{
				Add(range);
			}
		}

		/// <summary>
		/// Adds range of numbers from one number to another to an ordered set.
		/// </summary>
		/// <param name="from">Specified number.</param>
		/// <param name="to">Specified number.</param>
		public void AddRange(int from, int to)
		{
			// Bounds may come in either order. JoinRanges finishes with Coalesce, which sorts and
			// merges overlapping ranges.
			ranges.Add(from < to ? new Range<int>(from, to) : new Range<int>(to, from));
			JoinRanges();
		}

		/// <summary>
		/// Removes all elements from an ordered set.
		/// </summary>
		public void Clear()
		{
			ranges.Clear();
		}

		/// <summary>
		/// Determines whether an ordered set contains a specific value.
		/// </summary>
		/// <param name="item">Specified value.</param>
		/// <returns>Whether an ordered set contains a specific value.</returns>
		public bool Contains(int item)
		{
			foreach (Range<int> range in ranges)
			{
				if (item.CompareTo(range.LowerBound) >= 0 && item.CompareTo(range.UpperBound) <= 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Copies the elements of an ordered set to a specified array, starting at particular index.
		/// </summary>
		/// <param name="array">Specified array to copy the elements of an ordered set.</param>
		/// <param name="arrayIndex">Index of array.</param>
		public void CopyTo(int[] array, int arrayIndex)
		{
			int i = arrayIndex;
			foreach (int item in this)
			{
				// Items that do not fit in the array are dropped without an exception.
				if (i < array.Length) { array[i++] = item; }
			}
		}

		/// <summary>
		/// Gets the number of elements contained in an ordered set.
		/// </summary>
		public int Count
		{
			get
			{

				int count = 0;
				foreach (Range<int> range in ranges)
				{
					// Both bounds are inclusive: [3..5] counts 3.
					count += range.UpperBound - range.LowerBound + 1;
				}
				return count;
			}
		}

		/// <summary>
		/// Gets a value indicating whether an ordered set is read-only.
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Removes a specific value from an ordered set.
		/// </summary>
		/// <param name="item">The specific value to remove from an ordered set.</param>
		/// <returns>Always true.</returns>
		public bool Remove(int item)
		{
			return Remove(new Range<int>(item, item));
		}

		/// <summary>
		/// Removes range of numbers from one number to another from an ordered set.
		/// </summary>
		/// <param name="from">Specified number.</param>
		/// <param name="to">Specified number.</param>
		/// <returns>Always true.</returns>
		public bool RemoveRange(int from, int to)
		{
			return Remove(new Range<int>(from, to));
		}

		/// <summary>
		/// Removes a range from an ordered set.
		/// </summary>
		/// <param name="addedRange">The range to remove from an ordered set.</param>
		/// <returns>Always true.</returns>
		internal bool Remove(Range<int> addedRange)
		{
			int i = 0;
			while (i < ranges.Count)
			{
				Range<int> range = ranges[i];
				// Subtraction may split a range in two or remove it entirely. The index advances
				// only past the pieces inserted back, so none of them is tested twice.
				Range<int>[] newRanges = range.Substract(addedRange, number => number + 1, number => number - 1).ToArray();
				ranges.RemoveAt(i);
				foreach (Range<int> item in newRanges)
				{
					ranges.Insert(i, item);
					i++;
				}
			}

			return true;
		}

		/// <summary>
		/// Removes the elements of the specified set from an ordered set.
		/// </summary>
		/// <param name="removedItems">The specified set to remove its elements from an ordered set.</param>
		/// <returns>Always true.</returns>
		public bool Remove(C1OrderedSet removedItems)
		{
			if (removedItems.ranges.Count > 0)
			{
				foreach (Range<int> range in removedItems.ranges)
				{
					Remove(range);
				}
			}
			return true;
		}

		/// <summary>
		/// Shifts ranges between two values.
		/// </summary>
		/// <param name="from">Start of the range.</param>
		/// <param name="to">End of the range.</param>
		internal void Shift(int from, int to)
		{
			Range<int> shift = new Range<int>(from, to);
			int i = 0;
			while (i < ranges.Count)
			{
				Range<int> range = ranges[i];
				if (range.UpperBound >= shift.LowerBound)
				{
					ranges.RemoveAt(i);
					Range<int>[] newRanges;
					if (range.LowerBound < shift.LowerBound)
					{
						newRanges = new
							Range<int>[]{
								new Range<int>(range.LowerBound, shift.LowerBound - 1),
								new Range<int>(shift.UpperBound + 1, shift.UpperBound + 1 + (range.UpperBound - shift.LowerBound))
							};
					}
					else
					{
						newRanges = new
							Range<int>[]{
								new Range<int>(range.LowerBound + shift.Length, range.UpperBound + shift.Length),
							};
					}

					foreach (Range<int> item in newRanges)
					{
						ranges.Insert(i, item);
						i++;
					}
				}
				else i++;
			}
		}

		/// <summary>
		/// Shrinks ranges between two values.
		/// </summary>
		/// <param name="from">Start of the range.</param>
		/// <param name="to">End of the range.</param>
		internal void Shrink(int from, int to)
		{
			Range<int> shrink = new Range<int>(from, to);
			int i = 0;
			while (i < ranges.Count)
			{
				Range<int> range = ranges[i];
				if (range.UpperBound >= shrink.LowerBound)
				{
					ranges.RemoveAt(i);
					Range<int>[] newRanges;
					if (range.LowerBound < shrink.LowerBound)
					{
						if (range.UpperBound <= shrink.UpperBound)
						{
							newRanges = new Range<int>[]
							{
								new Range<int>(range.LowerBound, shrink.LowerBound - 1),
							};
						}
						else
						{
							newRanges = new Range<int>[]
							{
								new Range<int>(range.LowerBound, range.UpperBound-shrink.Length),
							};
						}
					}
					else if (range.LowerBound <= shrink.UpperBound)
					{
						if (range.UpperBound <= shrink.UpperBound)
						{
							// The range lies entirely inside the removed span, so it is dropped.
							newRanges = new Range<int>[0]
							{
							};
						}
						else
						{
							newRanges = new Range<int>[]
							{
								new Range<int>(shrink.LowerBound, shrink.LowerBound + (range.UpperBound - shrink.UpperBound - 1))
							};
						}
					}
					else
					{
						newRanges = new Range<int>[]{
								new Range<int>(range.LowerBound-shrink.Length, range.UpperBound - shrink.Length)
								};
					}
					foreach (Range<int> item in newRanges)
					{
						ranges.Insert(i, item);
						i++;
					}
				}
				else i++;
			}
			JoinRanges();
		}

		#endregion

		#region IEnumerable<int> Members

		/// <summary>
		/// Returns an IEnumerator that can iterate through an ordered set
		/// </summary>
		/// <returns>The IEnumerator of an ordered set.</returns>
		public IEnumerator<int> GetEnumerator()
		{
			return new OrderedSetEnumerator(this);
		}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Returns an IEnumerator that can iterate through a collection.
		/// </summary>
		/// <returns>The IEnumerator of a collection.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Joins the contiguous ranges.
		/// </summary>
		private void Coalesce()
		{
			Range<int> previous = null;
			// Requires Range to be comparable. Iterating over a copy allows the list to be changed
			// during the merge.
			ranges.Sort();
			foreach (Range<int> current in ranges.ToArray())
			{
				if (previous == null)
				{
					previous = current;
				}
				else
				{
					if (previous.IsContiguousWith(current))
					{
						Range<int> union = previous | current;
						int index = ranges.IndexOf(previous);
						ranges.Remove(previous);
						ranges.Remove(current);
						ranges.Insert(index, union);
						previous = union;
					}
					else
					{
						previous = current;
					}
				}
			}
		}

		/// <summary>
		/// Joins two ranges.
		/// </summary>
		/// <param name="range1">First range.</param>
		/// <param name="range2">Second range.</param>
		/// <returns>A range that represents of joined ranges.</returns>
		private static Range<int> Join(Range<int> range1, Range<int> range2)
		{
			if (range1.UpperBound + 1 == range2.LowerBound)
			{
				return new Range<int>(range1.LowerBound, range2.UpperBound);
			}
			else
			{
				// The other case is range2 directly before range1; this relies on IsJoinableWith
				// having been checked first.
				return new Range<int>(range2.LowerBound, range1.UpperBound);
			}
		}

		/// <summary>
		/// Determines whether two specified ranges are adjacent.
		/// </summary>
		/// <param name="range1">First range to test.</param>
		/// <param name="range2">Second range to test.</param>
		/// <returns>Whether two specified ranges are adjacent.</returns>
		private static bool IsJoinableWith(Range<int> range1, Range<int> range2)
		{
			return range1.UpperBound + 1 == range2.LowerBound || range2.UpperBound + 1 == range1.LowerBound;
		}

		/// <summary>
		/// Joins adjacent ranges.
		/// </summary>
		private void JoinRanges()
		{
			// Merges touching ranges, such as [1..2] and [3..5], in any order. The final Coalesce
			// sorts and merges overlapping ranges.
			for (int i = 0; i < ranges.Count; i++)
			{
				Range<int> item = ranges[i];
				int next = i + 1;
				while (next < ranges.Count)
				{
					Range<int> nextItem = ranges[next];
					if (IsJoinableWith(item, nextItem))
					{
						int index1 = ranges.IndexOf(item);
						int index2 = ranges.IndexOf(nextItem);
						Range<int> newItem = Join(item, nextItem);
						ranges.RemoveAt(index2);
						ranges.RemoveAt(index1);
						ranges.Insert(index1, newItem);
						item = newItem;
					}
					else
					{
						next++;
					}
				}
			}
			Coalesce();

		}

		/// <summary>
		/// Gets the string representation of the ordered set.
		/// </summary>
		/// <returns>The string representation of the ordered set.</returns>
		public override string ToString()
		{
			string result = "[";
			int count = 0;
			foreach (int item in this)
			{
				if (count > 0) { result += ","; }
				// Output is limited to 11 values followed by "...".
				if (count > 10) { result += "..."; break; }
				result += item.ToString();
				count++;
			}
			result += "]";
			return result;
		}
	}

	/// <summary>
	/// Walks positions 0..Count-1 through the indexer. Each step recomputes Count and scans the
	/// ranges, so changing the set during enumeration changes what is returned.
	/// </summary>
	internal class OrderedSetEnumerator : IEnumerator<int>
	{
		C1OrderedSet _set;
		int _current = -1;

		public OrderedSetEnumerator(C1OrderedSet set)
		{
			_set = set;
		}

		#region IEnumerator<int> Members

		public int Current
		{
			// Before the first MoveNext, Current is -1.
			get { return _current < 0 ? -1 : _set[_current]; }
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
		}

		#endregion

		#region IEnumerator Members

		object IEnumerator.Current
		{
			get { return Current; }
		}

		public bool MoveNext()
		{
			if (_current + 1 < _set.Count)
			{
				_current++;
				return true;
			}
			else
				return false;
		}

		public void Reset()
		{
			_current = -1;
		}

		#endregion
	}
}
