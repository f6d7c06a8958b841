using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using C1.Framework;
using C1.Win.GaldaZo.GrapeCity.Resources;

/// <summary>
/// An ArrayList-backed collection that accepts only non-null T values, can be locked, and raises
/// Changing before and Changed after each change.
/// </summary>
[ListBindable(false)]
[MergableProperty(false)]
internal class TypedCollection<T> : System.Collections.CollectionBase
{
    #region ** fields

    /// <summary>
    /// While set, validation and Clear throw, so nothing can be added, inserted, replaced or
    /// cleared. Remove has no such check and still works.
    /// </summary>
    private bool _isReadOnly = false;

    #endregion ** fields

    #region ** constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="TypedCollection&lt;T&gt;"/> class.
    /// </summary>
    public TypedCollection()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TypedCollection&lt;T&gt;"/> class.
    /// </summary>
    public TypedCollection(TypedCollection<T> value)
    {
        AddRangeFromCollection(value);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TypedCollection&lt;T&gt;"/> class.
    /// </summary>
    public TypedCollection(T[] value)
    {
        AddRange(value);
    }

    #endregion ** constructor

    #region ** public indexer
    /// <summary>
    /// Gets or sets the item in the collection.
    /// </summary>
    /// <param name="index">The zero-based index of the entry to locate in the collection.</param>
    /// <returns>The item into the collection.</returns>
    [System.Runtime.CompilerServices.IndexerName("Item")]
    public T this[int index]
    {
        get { return (T)List[index]; }
        set { List[index] = value; }
    }
    #endregion

    internal bool IsLocked
    {
        get { return _isReadOnly; }
    }

    #region ** public Collection methods

    public int AddItem(T item)
    {
        return List.Add(item);
    }

    /// <summary>
    /// Adds the elements of the specified array Range to the end of the <see cref="TypedCollection&lt;T&gt;"/>.
    /// </summary>
    /// <param name="value">The Array whose elements should be added to the end of the <see cref="TypedCollection&lt;T&gt;"/>.</param>
    public virtual void AddRange(T[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        Object[] NewValue = new Object[value.Length];
        for (int i = 0; i < value.Length; i++)
        {
            NewValue[i] = (Object)value[i];
        }

        AddValidatedItems(NewValue);
    }

    /// <summary>
    /// Adds the elements of the IList Range to the end of the <see cref="TypedCollection&lt;T&gt;"/>.
    /// </summary>
    /// <param name="value">The Array whose elements should be added to the end of the <see cref="TypedCollection&lt;T&gt;"/>.</param>
    public void AddRangeFromList(IList<T> value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        Object[] NewValue = new Object[value.Count];
        for (int i = 0; i < value.Count; i++)
        {
            NewValue[i] = (Object)value[i];
        }

        AddValidatedItems(NewValue);
    }

    /// <summary>
    /// Adds the elements of the given Range to the end of the <see cref="TypedCollection&lt;T&gt;"/>.
    /// </summary>
    /// <param name="value">Aggregates Collection whose elements should be added to the end of the <see cref="TypedCollection&lt;T&gt;"/>.</param>
    public void AddRangeFromCollection(TypedCollection<T> value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        Object[] NewValue = new Object[value.Count];
        for (int i = 0; i < value.Count; i++)
        {
            NewValue[i] = (Object)value[i];
        }

        AddValidatedItems(NewValue);
    }

    public bool Contains(T item)
    {
        return List.Contains(item);
    }

    /// <summary>
    /// Copies the <see cref="TypedCollection&lt;T&gt;"/> or a portion of it to a one-dimensional array.
    /// </summary>
    /// <param name="array">The one-dimensional Array that is the destination of the elements copied from <see cref="TypedCollection&lt;T&gt;"/>.</param>
    /// <param name="index">The zero-based index in array at which copying begins.</param>
    public void CopyTo(T[] array, int index)
    {
        List.CopyTo(array, index);
    }

    /// <summary>
    /// Searches for the specified Object and returns the zero-based index of the first occurrence within the entire List.
    /// </summary>
    /// <param name="value">The <see cref="T"/> object to locate in the List.</param>
    /// <returns>The zero-based index of the first occurrence of item within the entire List, if found; otherwise, -1.</returns>
    public int IndexOf(T value)
    {
        return List.IndexOf(value);
    }

    /// <summary>
    /// Inserts an element into the <see cref="TypedCollection&lt;T&gt;"/> at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index at which value should be inserted.</param>
    /// <param name="value">The <see cref="T"/> to insert.</param>
    public void Insert(int index, T value)
    {
        List.Insert(index, value);
    }

    /// <summary>
    /// Removes the first occurrence of a specified <see cref="object"/> from the <see cref="TypedCollection&lt;T&gt;"/>.
    /// </summary>
    /// <param name="value">The <see cref="T"/> to remove from the <see cref="TypedCollection&lt;T&gt;"/>.</param>
    /// <exception cref="System.ArgumentException">The <see cref="CollectionBase"/> is read-only.<para>-or-</para>The <see cref="CollectionBase"/> has a fixed size. </exception>
    public void Remove(T value)
    {
        List.Remove(value);
    }

    #endregion ** public Collection methods

    #region ** Collection methods

    /// <summary>
    /// All items are validated before anything is added, so one bad item rejects the whole batch
    /// and the list is left unchanged.
    /// </summary>
    protected void AddValidatedItems(object[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        int i;

        // Number of elements inside of the validated array
        int oldCount;

        for (i = 0; i < value.Length; i++)
        {
            OnValidate(value[i]);
        }

        // Changing is raised once for the whole batch, with the entire array as the element.
        OnAddRangeChanging(value);

        oldCount = InnerList.Count;

        // Items go straight into InnerList, so the per-item OnInsert and OnInsertComplete hooks do
        // not run for range adds.
        InnerList.AddRange(value);
        try
        {
            OnAddRangeChanged(value);
        }
        catch
        {
            // If a Changed handler throws, the items just added are removed again. The Changing
            // notification has already gone out and is not taken back.
            InnerList.RemoveRange(oldCount, Math.Max(0, InnerList.Count - oldCount));
            throw;
        }
    }

    protected virtual void OnAddRangeChanging(object[] value)
    {
        OnCollectionChanging(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
    }

    protected virtual void OnAddRangeChanged(object[] value)
    {
        OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
    }

    protected override void OnInsert(int index, object value)
    {
        OnCollectionChanging(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
        base.OnInsert(index, value);
    }

    protected override void OnRemove(int index, object value)
    {
        OnCollectionChanging(new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
        base.OnRemove(index, value);
    }

    protected override void OnSet(int index, object oldValue, object newValue)
    {
        // A replacement is reported as Refresh with the new value only, so handlers never receive
        // the old value.
        OnCollectionChanging(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, newValue));
        base.OnSet(index, oldValue, newValue);
    }

    protected override void OnClear()
    {
        // The lock is checked before any event, so no Changing is raised for a clear that is
        // refused.
        if (IsLocked) throw new InvalidOperationException(SR<Strings>.GetString("CollectionEx.OnClear"));
        OnCollectionChanging(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
        base.OnClear();
    }

    protected override void OnInsertComplete(int index, object value)
    {
        base.OnInsertComplete(index, value);
        OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
    }


    protected override void OnRemoveComplete(int index, object value)
    {
        base.OnRemoveComplete(index, value);

        OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
    }

    protected override void OnSetComplete(int index, object oldValue, object newValue)
    {
        base.OnSetComplete(index, oldValue, newValue);
        OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, newValue));
    }

    protected override void OnClearComplete()
    {
        base.OnClearComplete();
        OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
    }

    public event CollectionChangeEventHandler Changing;
    protected virtual void OnCollectionChanging(CollectionChangeEventArgs e)
    {
        if (Changing != null)
        {
            Changing(this, e);
        }
    }

    public event CollectionChangeEventHandler Changed;
    protected virtual void OnCollectionChanged(CollectionChangeEventArgs e)
    {
        if (Changed != null)
        {
            Changed(this, e);
        }
    }


    protected override void OnValidate(object value)
    {
        // The lock is checked first, so a locked collection rejects even valid items with
        // InvalidOperationException.
        if (IsLocked) throw new InvalidOperationException(SR<Strings>.GetString("CollectionEx.OnValidate"));
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        if (!(value is T))
        {
            throw new ArgumentException(SR<Strings>.GetString("ArgumentException.ValueShouldBe", new object[] { typeof(T).Name }));
        }
    }
    #endregion ** Collection methods

    #region ** locking functionality

    internal void LockCollection() { _isReadOnly = true; }
    internal void UnlockCollection() { _isReadOnly = false; }
    #endregion ** locking functionality

    #region ** Extended methods from List<T>

    /// <summary>
    /// Always-true predicate, used by the overloads that filter by type only.
    /// </summary>
    public bool MatchAll<T1>(T1 item) where T1 : T
    {
        return true;
    }

    /// <summary>
    /// Determines whether the collection contains elements of the specified type.
    /// </summary>
    /// <returns>
    /// true if the collection contains one or more elements of the specified type; otherwise, false.
    /// </returns>
    public bool Exists<T1>() where T1 : T
    {
        return (FindIndex<T1>() != -1);
    }

    /// <summary>
    /// Determines whether the <see cref="T:System.Collections.Generic.List`1"/> contains elements that match the conditions defined by the specified predicate.
    /// </summary>
    /// <returns>
    /// true if the <see cref="T:System.Collections.Generic.List`1"/> contains one or more elements that match the conditions defined by the specified predicate; otherwise, false.
    /// </returns>
    /// <param name="match">
    /// The <see cref="T:System.Predicate`1"/> delegate that defines the conditions of the elements to search for.</param>
    /// <exception cref="T:System.ArgumentNullException">
    ///   <paramref name="match"/> is null.</exception>
    public bool ExistsMatching<T1>(Predicate<T1> match) where T1 : T
    {
        return (FindIndexMatching<T1>(match) != -1);
    }

    public T1 Find<T1>() where T1 : T
    {
        return FindMatching<T1>(new Predicate<T1>(MatchAll));
    }

    /// <summary>
    /// Searches for an element that matches the conditions defined by the specified predicate, and returns the first occurrence within the entire <see cref="T:System.Collections.Generic.List`1"/>.
    /// </summary>
    /// <returns>
    /// The first element that matches the conditions defined by the specified predicate, if found; otherwise, the default value for type <paramref name="T1"/> is returned.
    /// </returns>
    /// <param name="match">
    /// The <see cref="T:System.Predicate`1"/> delegate that defines the conditions of the element to search for.</param>
    /// <exception cref="T:System.ArgumentNullException">
    ///   <paramref name="match"/> is null.</exception>
    public T1 FindMatching<T1>(Predicate<T1> match) where T1 : T
    {
        if (match == null)
        {
            throw new ArgumentNullException("match");
        }
        for (int i = 0; i < Count; i++)
        {
            // Items that are not of type T1 are skipped and never passed to the predicate.
            if ((this[i] is T1) && match(((T1)this[i])))
            {
                return (T1)this[i];
            }
        }
        // When nothing matches, default(T1) is returned, which for reference types cannot be told
        // apart from a match on null. Null items cannot exist here, though, because validation
        // rejects them.
        return default(T1);
    }

    /// <summary>
    /// Retrieves all the elements of the specified type.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.Collections.Generic.List`1"/> containing all the elements of the specified type, if found; otherwise, an empty <see cref="T:System.Collections.Generic.List`1"/>.
    /// </returns>
    public List<T1> FindAll<T1>() where T1 : T
    {
        return FindAllMatching<T1>(new Predicate<T1>(MatchAll));
    }

    /// <summary>
    /// Retrieves all the elements that match the conditions defined by the specified predicate.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.Collections.Generic.List`1"/> containing all the elements that match the conditions defined by the specified predicate, if found; otherwise, an empty <see cref="T:System.Collections.Generic.List`1"/>.
    /// </returns>
    /// <param name="match">
    /// The <see cref="T:System.Predicate`1"/> delegate that defines the conditions of the elements to search for.</param>
    /// <exception cref="T:System.ArgumentNullException">
    ///   <paramref name="match"/> is null.</exception>
    public List<T1> FindAllMatching<T1>(Predicate<T1> match) where T1 : T
    {
        if (match == null)
        {
            throw new ArgumentNullException("match");
        }
        List<T1> list = new List<T1>();
        for (int i = 0; i < Count; i++)
        {
            if ((this[i] is T1) && match(((T1)this[i])))
            {
                list.Add(((T1)this[i]));
            }
        }
        return list;
    }

    
    /// <summary>
    /// Returns the last element of the specified type within the entire collection.
    /// </summary>
    /// <returns>
    /// The last element of the specified type, if found; otherwise, the default value for type <paramref name="T1"/> is returned.
    /// </returns>
    public T1 FindLast<T1>() where T1 : T
    {
        return FindLastMatching<T1>(new Predicate<T1>(MatchAll));
    }
            
    /// <summary>
    /// Searches for an element that matches the conditions defined by the specified predicate, and returns the last occurrence within the entire <see cref="T:System.Collections.Generic.List`1"/>.
    /// </summary>
    /// <returns>
    /// The last element that matches the conditions defined by the specified predicate, if found; otherwise, the default value for type <paramref name="T1"/> is returned.
    /// </returns>
    /// <param name="match">
    /// The <see cref="T:System.Predicate`1"/> delegate that defines the conditions of the element to search for.</param>
    /// <exception cref="T:System.ArgumentNullException">
    ///   <paramref name="match"/> is null.</exception>
    public T1 FindLastMatching<T1>(Predicate<T1> match) where T1 : T
    {
        if (match == null)
        {
            throw new ArgumentNullException("match");
        }
        for (int i = Count - 1; i >=0; i--)
        {
            if ((this[i] is T1) && match(((T1)this[i])))
            {
                return (T1)this[i];
            }
        }
        return default(T1);
    }

    /// <summary>
    /// Returns the zero-based index of the first element of the specified type within the entire collection.
    /// </summary>
    /// <returns>
    /// The zero-based index of the first element of the specified type, if found; otherwise, –1.
    /// </returns>
    public int FindIndex<T1>() where T1 : T
    {
        return FindIndexInRange<T1>(0, Count, new Predicate<T1>(MatchAll));
    }
    
    /// <summary>
    /// Searches for an element that matches the conditions defined by the specified predicate, and returns the zero-based index of the first occurrence within the entire <see cref="T:System.Collections.Generic.List`1"/>.
    /// </summary>
    /// <returns>
    /// The zero-based index of the first occurrence of an element that matches the conditions defined by <paramref name="match"/>, if found; otherwise, –1.
    /// </returns>
    /// <param name="match">
    /// The <see cref="T:System.Predicate`1"/> delegate that defines the conditions of the element to search for.</param>
    /// <exception cref="T:System.ArgumentNullException">
    ///   <paramref name="match"/> is null.</exception>
    public int FindIndexMatching<T1>(Predicate<T1> match) where T1 : T
    {
        return FindIndexInRange<T1>(0, Count, match);
    }
    
    /// <summary>
    /// Searches for an element that matches the conditions defined by the specified predicate, and returns the zero-based index of the first occurrence within the range of elements in the <see cref="T:System.Collections.Generic.List`1"/> that extends from the specified index to the last element.
    /// </summary>
    /// <returns>
    /// The zero-based index of the first occurrence of an element that matches the conditions defined by <paramref name="match"/>, if found; otherwise, –1.
    /// </returns>
    /// <param name="startIndex">
    /// The zero-based starting index of the search.
    /// </param><param name="match">
    /// The <see cref="T:System.Predicate`1"/> delegate that defines the conditions of the element to search for.</param>
    /// <exception cref="T:System.ArgumentNullException">
    ///   <paramref name="match"/> is null.</exception>
    public int FindIndexFrom<T1>(int startIndex, Predicate<T1> match) where T1 : T
    {
        // A startIndex beyond Count gives a negative count, and FindIndexInRange then throws
        // ArgumentOutOfRangeException instead of returning -1.
        return FindIndexInRange<T1>(startIndex, Count - startIndex, match);
    }
    
    /// <summary>
    /// Searches for an element that matches the conditions defined by the specified predicate, and returns the zero-based index of the first occurrence within the range of elements in the <see cref="T:System.Collections.Generic.List`1"/> that starts at the specified index and contains the specified number of elements.
    /// </summary>
    /// <returns>
    /// The zero-based index of the first occurrence of an element that matches the conditions defined by <paramref name="match"/>, if found; otherwise, –1.
    /// </returns>
    /// <param name="startIndex">
    /// The zero-based starting index of the search.
    /// </param><param name="count">
    /// The number of elements in the section to search.
    /// </param><param name="match">
    /// The <see cref="T:System.Predicate`1"/> delegate that defines the conditions of the element to search for.</param>
    /// <exception cref="T:System.ArgumentNullException">
    ///   <paramref name="match"/> is null.</exception><exception cref="T:System.ArgumentOutOfRangeException">
    ///   <paramref name="count"/> is less than 0.</exception>
    public int FindIndexInRange<T1>(int startIndex, int count, Predicate<T1> match) where T1 : T
    {
        if (match == null)
        {
            throw new ArgumentNullException("match");
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException("count", SR<Strings>.GetString("ArgumentOutOfRangeException.InvalidLowBoundArgument", new object[] { "count", count.ToString(System.Globalization.CultureInfo.CurrentCulture), 0 }));
        }
        // Ranges that lie fully outside the list return -1. Ranges that only partly overlap it are
        // clipped, not rejected.
        if (count == 0 || startIndex >= Count || (startIndex + count - 1) < 0)
        {
            return -1;
        }
        // Example: Count 5, startIndex -2 and count 4 search indexes 0 to 1.
        int start = (startIndex < 0) ? 0 : startIndex;
        int end = ((startIndex + count - 1) >= Count) ? (Count - 1) : (startIndex + count - 1);
        for (int i = start; i <= end; i++)
        {
            if ((this[i] is T1) && match(((T1)this[i])))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns the zero-based index of the last element of the specified type within the entire collection.
    /// </summary>
    /// <returns>
    /// The zero-based index of the last element of the specified type, if found; otherwise, –1.
    /// </returns>
    public int FindLastIndex<T1>() where T1 : T
    {
        // Searches backward from the last item across the whole list. On an empty list startIndex
        // is -1 and count is 0, so the result is -1.
        return FindLastIndexInRange<T1>(Count - 1, Count, new Predicate<T1>(MatchAll));
    }

    /// <summary>
    /// Searches for an element that matches the conditions defined by the specified predicate, and returns the zero-based index of the last occurrence within the entire <see cref="T:System.Collections.Generic.List`1"/>.
    /// </summary>
    /// <returns>
    /// The zero-based index of the last occurrence of an element that matches the conditions defined by <paramref name="match"/>, if found; otherwise, –1.
    /// </returns>
    /// <param name="match">
    /// The <see cref="T:System.Predicate`1"/> delegate that defines the conditions of the element to search for.</param>
    /// <exception cref="T:System.ArgumentNullException">
    ///   <paramref name="match"/> is null.</exception>
    public int FindLastIndexMatching<T1>(Predicate<T1> match) where T1 : T
    {
        return FindLastIndexInRange<T1>(Count - 1, Count, match);
    }
    
    /// <summary>
    /// Searches for an element that matches the conditions defined by the specified predicate, and returns the zero-based index of the last occurrence within the range of elements in the <see cref="T:System.Collections.Generic.List`1"/> that extends from the first element to the specified index.
    /// </summary>
    /// <returns>
    /// The zero-based index of the last occurrence of an element that matches the conditions defined by <paramref name="match"/>, if found; otherwise, –1.
    /// </returns>
    /// <param name="startIndex">
    /// The zero-based starting index of the backward search.
    /// </param><param name="match">
    /// The <see cref="T:System.Predicate`1"/> delegate that defines the conditions of the element to search for.</param>
    /// <exception cref="T:System.ArgumentNullException">
    ///   <paramref name="match"/> is null.</exception>
    public int FindLastIndexFrom<T1>(int startIndex, Predicate<T1> match) where T1 : T
    {
        // Searches from startIndex back to index 0. A negative startIndex gives a count of 0 or
        // less, which returns -1 or throws.
        return FindLastIndexInRange<T1>(startIndex, startIndex + 1, match);
    }
    
    /// <summary>
    /// Searches for an element that matches the conditions defined by the specified predicate, and returns the zero-based index of the last occurrence within the range of elements in the <see cref="T:System.Collections.Generic.List`1"/> that contains the specified number of elements and ends at the specified index.
    /// </summary>
    /// <returns>
    /// The zero-based index of the last occurrence of an element that matches the conditions defined by <paramref name="match"/>, if found; otherwise, –1.
    /// </returns>
    /// <param name="startIndex">
    /// The zero-based starting index of the backward search.
    /// </param><param name="count">
    /// The number of elements in the section to search.
    /// </param><param name="match">
    /// The <see cref="T:System.Predicate`1"/> delegate that defines the conditions of the element to search for.</param>
    /// <exception cref="T:System.ArgumentNullException">
    ///   <paramref name="match"/> is null.</exception><exception cref="T:System.ArgumentOutOfRangeException">
    ///   <paramref name="count"/> is less than 0.</exception>
    public int FindLastIndexInRange<T1>(int startIndex, int count, Predicate<T1> match) where T1 : T
    {
        if (match == null)
        {
            throw new ArgumentNullException("match");
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException("count", SR<Strings>.GetString("ArgumentOutOfRangeException.InvalidLowBoundArgument", new object[] { "count", count.ToString(System.Globalization.CultureInfo.CurrentCulture), 0 }));
        }
        if (count == 0 || startIndex < 0 || (startIndex - count + 1) >= Count)
        {
            return -1;
        }
        // Example: Count 5, startIndex 7 and count 4 cover indexes 7 down to 4. The search starts
        // at 4 and stops at 4.
        int start = (startIndex >= Count) ? (Count - 1) : startIndex;
        int end = ((startIndex - count + 1) < 0) ? 0 : (startIndex - count + 1);
        for (int i = start; i >= end; i--)
        {
            if ((this[i] is T1) && match(((T1)this[i])))
            {
                return i;
            }
        }
        return -1;
    }


    #endregion ** Extended methods from List<T>
}
