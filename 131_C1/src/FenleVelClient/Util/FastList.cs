/*
 * Keeps objects in a List<object> sorted by IComparable.CompareTo, so lookups, adds and removes
 * share one binary search that also yields the insertion point. Add inserts at that point through
 * the virtual Insert and rejects an item that compares equal to one already stored. Remove and
 * IndexOf use the same search. Positional insert and index assignment throw, while
 * AddWhenDeserialize appends directly. Count, enumeration and copying pass straight through to the
 * inner list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.FenleVelClient.Util
{
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
  [SmartAssembly.Attributes.DoNotObfuscate]
  internal class FastList : IList
  {
    #region implement search for list

    private List<object> _list = new List<object>();


    protected bool FindObjectIndex(object obj, out int index)
    {
      // An empty list has insertion point 0 and no match; the loop below assumes at least one
      // item.
      if (_list.Count == 0)
      {
        index = 0;
        return false;
      }
      int l = 0;
      int r = _list.Count - 1;

      do
      {
        // The midpoint is written as (r - l) / 2 + l so adding two large indexes cannot overflow.
        index = (r - l) / 2 + l;
        IComparable ic1 = (IComparable)_list[index];
        // The stored item compares itself to obj, so a negative result means it sorts before obj
        // and the search moves right; every stored item must implement IComparable or the cast
        // throws InvalidCastException.
        int compRes = ic1.CompareTo(obj);
        if (compRes == 0) return true;
        if (compRes < 0) l = index + 1;
        else r = index - 1;
      } while (l <= r);
      // On a miss, l is where obj belongs: searching 7 in [2, 5, 9] checks 5 (l becomes 2), then 9
      // (r becomes 1), and returns index 2.
      index = l;
      return false;
    }
    #endregion
    protected int Add(IComparable obj)
    {
      int index;
      // Rejecting an item that compares equal keeps every stored item distinct under CompareTo.
      if (FindObjectIndex(obj, out index))
        throw new Exception("Same object already exists.");
      Insert(index, obj);
      return index;
    }

    protected void Remove(object obj)
    {
      int index;
      // A missing item is ignored rather than reported.
      if (FindObjectIndex(obj, out index))
        RemoveAt(index);
    }

    /// <summary>
    /// Add, Remove and IList.RemoveAt route through these virtual methods, so an override sees each
    /// sorted insert and removal, but not AddWhenDeserialize.
    /// </summary>
    protected virtual void Insert(int index, object obj)
    {
      _list.Insert(index, obj);
    }
    protected virtual void RemoveAt(int index)
    {
      _list.RemoveAt(index);
    }

    protected List<object> InnerList { get { return _list; } }

    /// <summary>
    /// Appends with no search or duplicate check, so later lookups are correct only if items arrive
    /// already in sorted order.
    /// </summary>
    internal void AddWhenDeserialize(object item)
    {
      this.InnerList.Add(item);
    }

    #region IList Members

    public virtual void Clear()
    {
      _list.Clear();
    }

    public int IndexOf(object obj)
    {
      int i;
      if (FindObjectIndex(obj, out i))
        return i;
      else
        return -1;
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return _list.GetEnumerator();
    }

    #endregion

    #region ICollection Members

    void System.Collections.ICollection.CopyTo(Array array, int index)
    {
      // The target must be an object[]; any other array type fails the cast.
      _list.CopyTo((object[])array, index);
    }

    int System.Collections.ICollection.Count
    {
      get { return _list.Count; }
    }

    bool System.Collections.ICollection.IsSynchronized
    {
      get { return ((ICollection)_list).IsSynchronized; }
    }

    object System.Collections.ICollection.SyncRoot
    {
      get { return ((ICollection)_list).SyncRoot; }
    }

    #endregion

    #region IList Members

    int System.Collections.IList.Add(object value)
    {
      return this.Add((IComparable)value);
    }

    void System.Collections.IList.Clear()
    {
      this.Clear();
    }

    bool System.Collections.IList.Contains(object value)
    {
      // Linear scan with Equals, unlike IndexOf, which uses CompareTo.
      return _list.Contains(value);
    }

    int System.Collections.IList.IndexOf(object value)
    {
      return this.IndexOf(value);
    }

    /// <summary>
    /// Positional insert is refused because it could put an item out of sorted order.
    /// </summary>
    void System.Collections.IList.Insert(int index, object value)
    {
      throw new NotSupportedException();
    }

    bool System.Collections.IList.IsFixedSize
    {
      get { return false; }
    }

    bool System.Collections.IList.IsReadOnly
    {
      get { return false; }
    }

    void System.Collections.IList.Remove(object value)
    {
      this.Remove(value);
    }

    void System.Collections.IList.RemoveAt(int index)
    {
      this.RemoveAt(index);
    }

    object System.Collections.IList.this[int index]
    {
      get
      {
        return _list[index];
      }
      set
      {
        // Assignment is refused for the same reason as IList.Insert.
        throw new NotSupportedException();
      }
    }


    #endregion
  }
}
