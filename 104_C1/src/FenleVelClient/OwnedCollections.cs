using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using SmartAssembly.Attributes;

using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.Util;

namespace C1.FenleVelClient
{
  /// <summary>
  /// Collection base class for the collection, which items are owned by the collection.
  /// Changes of the collection are reported to the collection owner.
  /// </summary>
  [DoNotObfuscate()]
	internal class OwnedCollectionBase : System.Collections.CollectionBase
  {
    /// <summary>
    /// The collection onwer
    /// </summary>
    [C1ParentReference]
    private object m_owner;

    /// <summary>
    /// Fases constructor
    /// </summary>
    protected OwnedCollectionBase()
      : base()
    {
    }

    /// <summary>
    /// Create new instance of the object with specified owner.
    /// </summary>
    public OwnedCollectionBase(object owner)
      : this()
    {
      this.m_owner = owner;
    }

    #region similar events

    ///<summary>
    /// Notification that the collection is about to be cleared.
    ///</summary>
    ///<seealso cref="M:System.Collections.CollectionBase.OnClear"></seealso>
    protected override void OnClear()
    {
			// The owner is told before the base class, and before any derived bookkeeping that
			// runs after calling base.
			if (CollectionOwner != null)
				CollectionOwner.OnClear(this);
			base.OnClear();
    }

    ///<summary>
    /// Notification that the collection has been cleared.
    ///</summary>
    ///<seealso cref="M:System.Collections.CollectionBase.OnClearComplete"></seealso>
    protected override void OnClearComplete()
    {
			if (CollectionOwner != null)
				CollectionOwner.OnClearComplete(this);
      base.OnClearComplete();
    }

    ///<summary>
    /// Notification that an item is about to be inserted.
    /// </summary>
    ///<seealso cref="M:System.Collections.CollectionBase.OnInsert(System.Int32,System.Object)"></seealso>
    protected override void OnInsert(int index, object value)
    {
			if (CollectionOwner != null)
				CollectionOwner.OnInsert(this, index, value);
			base.OnInsert(index, value);
    }

    ///<summary>
    /// Notification that an item has been inserted.
    ///</summary>
    ///<seealso cref="M:System.Collections.CollectionBase.OnInsertComplete(System.Int32,System.Object)"></seealso>
    protected override void OnInsertComplete(int index, object value)
    {
			if (CollectionOwner != null)
				CollectionOwner.OnInsertComplete(this, index, value);
      base.OnInsertComplete(index, value);
    }

    ///<summary>
    /// Notification that an item is about to be removed.
    ///</summary>
    ///<seealso cref="M:System.Collections.CollectionBase.OnRemove(System.Int32,System.Object)"></seealso>
    protected override void OnRemove(int index, object value)
    {
			if (CollectionOwner != null)
				CollectionOwner.OnRemove(this, index, value);
      base.OnRemove(index, value);
    }

    ///<summary>
    /// Notification that an item was removed from collection.
    ///</summary>
    ///<seealso cref="M:System.Collections.CollectionBase.OnRemoveComplete(System.Int32,System.Object)"></seealso>
    protected override void OnRemoveComplete(int index, object value)
    {
			if (CollectionOwner != null)
				CollectionOwner.OnRemoveComplete(this, index, value);
      base.OnRemoveComplete(index, value);
    }

    ///<summary>
    /// Notification that an item is about to be set.
    ///</summary>
    ///<seealso cref="M:System.Collections.CollectionBase.OnSet(System.Int32,System.Object,System.Object)"></seealso>
    protected override void OnSet(int index, object oldValue, object newValue)
    {
			if (CollectionOwner != null)
				CollectionOwner.OnSet(this, index, oldValue, newValue);
      base.OnSet(index, oldValue, newValue);
    }

    ///<summary>
    /// Notification that an item has been set.
    ///</summary>
    ///<seealso cref="M:System.Collections.CollectionBase.OnSetComplete(System.Int32,System.Object,System.Object)"></seealso>
    protected override void OnSetComplete(int index, object oldValue, object newValue)
    {
			if (CollectionOwner != null)
				CollectionOwner.OnSetComplete(this, index, oldValue, newValue);
      base.OnSetComplete(index, oldValue, newValue);
    }

    #endregion

    #region protected methods

    /// <summary>
    /// Adds an item to the end of the collection. 
    /// </summary>
    /// <param name="item">The item add to collection</param>
    /// <returns>A zero-based index at which the item has been added </returns>
    protected int AddInt(object item)
    {
      // Goes through the same notifications as List.Add, but directly. CollectionBase's own
      // validation path is skipped, so the overrides here are the only checks.
      OnInsert(Count, item);
      int index = InnerList.Add(item);
      OnInsertComplete(index, item);
      return index;
    }

    /// <summary>
    /// Inserts the item to the collection at the index specified.
    /// </summary>
    /// <param name="index">The zero-based index at which the item should be inserted. </param>
    /// <param name="item">The item insert to collection</param>
    protected void InsertInt(int index, object item)
    {
      // Goes through CollectionBase.List, so CollectionBase raises OnInsert and OnInsertComplete
      // itself.
      this.List.Insert(index, item);
    }

    /// <summary>
    /// Removes the item from the collection. 
    /// </summary>
    /// <param name="item">The item to remove from the collection.</param>
    protected void RemoveInt(object item)
    {
      // Removing an item that is not present does nothing and sends no notifications.
      int index = IndexOf(item);
      if (index == -1)
        return;

      OnRemove(index, item);
      this.InnerList.RemoveAt(index);
      OnRemoveComplete(index, item);
    }

    /// <summary>
    /// Gets the element at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the element to get or set.</param>
    /// <returns>The element at the specified index. </returns>
    protected object GetByIndex(int index)
    {
      // Reads InnerList directly, so no notification is raised.
      return this.InnerList[index];
    }

    /// <summary>
    /// Sets the element at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the element to get or set.</param>
    /// <param name="value">The element at the specified index. </param>
    protected void SetByIndex(int index, object value)
    {
      // The old value is captured before the overwrite so both notifications can report it.
      object oldValue = this.InnerList[index];
      OnSet(index, oldValue, value);
      this.InnerList[index] = value;
      OnSetComplete(index, oldValue, value);
    }

    #endregion

    /// <summary>
    /// An owner that does not implement ICollectionOwner is kept but never notified.
    /// </summary>
    private ICollectionOwner CollectionOwner
    {
      get { return m_owner as ICollectionOwner; }
    }

    #region collection methods

    /// <summary>
    /// Adds with no notifications, so no owner check or owner assignment happens for the item. The
    /// deserializer has to set up item ownership.
    /// </summary>
    internal virtual int AddWhenDeserialize(object obj)
    {
      return this.InnerList.Add(obj);
    }

    /// <summary>
    /// Assign contents from collection of the same type.
    /// </summary>
    public virtual void AssignFrom(OwnedCollectionBase source)
    {
      // Clear notifies the owner and, in derived classes, detaches the current items before the
      // copies are added.
      Clear();
      foreach (object t in source.InnerList)
      {
        ICloneable cloneable = t as ICloneable;
        // Each item is cloned so the copy is not already owned. OwnedCollection rejects items
        // whose Owner is set.
        if (cloneable != null)
          AddInt(cloneable.Clone());
        else
          throw new Exception("Item of OwnedCollection does not support ICloneable interface.");
      }
    }

    /// <summary>
    /// Searches for the first occurrence of an item within the collection.
    /// </summary>
    /// <param name="obj">The item to search for.</param>
    /// <returns>The zero-based index of the first occurrence of item within the entire collection, if found; otherwise, -1.</returns>
    public int IndexOf(object obj)
    {
      return this.InnerList.IndexOf(obj);
    }

    /// <summary>
    /// Swap two items in the collection.
    /// </summary>
    /// <param name="item1">Index in the collection.</param>
    /// <param name="item2">Index in the collection.</param>
    public void Exchange(int item1, int item2)
    {
      // Swaps in InnerList directly. No notifications are raised and no owners change.
      object tmp = InnerList[item1];
      InnerList[item1] = InnerList[item2];
      InnerList[item2] = tmp;
    }

    #endregion

    #region properties

    [Browsable(false)]
    public object Owner
    {
      get { return this.m_owner; }
      internal set { this.m_owner = value; }
    }

    #endregion
  }

	/// <summary>
	/// Collection base class for the collection, which items are owned by the collection.
	/// When items are removed the collection account it and resets the owner of the item.
	/// </summary>
	[DoNotObfuscate()]
	internal class OwnedCollection : OwnedCollectionBase
	{
		/// <summary>
		/// CTOR of the OwnedCollection.
		/// Protected because this class has to be inherited.
		/// </summary>
		protected OwnedCollection() : base() {}

		/// <summary>
		/// Create new instance of the OwnedCollection object with specified owner
		/// </summary>
		/// <param name="owner"></param>
		public OwnedCollection(ICollectionOwner owner) : base(owner){}

		#region similar events

		///<summary>
		/// Notification that the collection is about to be cleared.
		/// Resets the Owner property of the items.
		///</summary>
		///<seealso cref="M:System.Collections.CollectionBase.OnClear"></seealso>
		protected override void OnClear()
		{
			// Detaches every item before the base notifies the owner, while the list still holds
			// them.
			foreach (object value in InnerList)
			{
				IOwnedCollectionItem item = value as IOwnedCollectionItem;
				if (item != null)
					item.Owner = null;
			}
			base.OnClear();
		}

		///<summary>
		/// Notification that an item is about to be inserted.
		/// </summary>
		///<seealso cref="M:System.Collections.CollectionBase.OnInsert(System.Int32,System.Object)"></seealso>
		protected override void OnInsert(int index, object value)
		{
			IOwnedCollectionItem item = value as IOwnedCollectionItem;
			// An item may belong to only one collection. Remove it from its current one first.
			if (item != null && item.Owner != null)
				throw new Exception("The added item already has the owner.");

			// Null means no type restriction. A null value with a type set throws
			// NullReferenceException when building the message, because value.GetType() is called
			// on null.
			Type itemType = GetItemType();
			if (itemType != null && !itemType.IsInstanceOfType(value))
				throw new Exception(string.Format("Item of type [{0}] can't be added to the collection, item must be derived from [{1}].", value.GetType().FullName, itemType.FullName));

			base.OnInsert(index, value);
		}

		///<summary>
		/// Notification that an item has been inserted.
		///</summary>
		///<seealso cref="M:System.Collections.CollectionBase.OnInsertComplete(System.Int32,System.Object)"></seealso>
		protected override void OnInsertComplete(int index, object value)
		{
			// Ownership is assigned only after the item is actually stored, so a failed insert
			// leaves the item without an owner.
			IOwnedCollectionItem item = value as IOwnedCollectionItem;
			if (item != null)
				item.Owner = this;
			base.OnInsertComplete(index, value);
		}

		///<summary>
		/// Notification that an item was removed from collection.
		///</summary>
		///<seealso cref="M:System.Collections.CollectionBase.OnRemoveComplete(System.Int32,System.Object)"></seealso>
		protected override void OnRemoveComplete(int index, object value)
		{
			IOwnedCollectionItem item = value as IOwnedCollectionItem;
			if (item != null)
				item.Owner = null;
			base.OnRemoveComplete(index, value);
		}

		///<summary>
		/// Notification that an item is about to be set.
		///</summary>
		///<seealso cref="M:System.Collections.CollectionBase.OnSet(System.Int32,System.Object,System.Object)"></seealso>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			// The same owner and type checks as insertion. Setting an item to itself therefore
			// throws, because it already has an owner.
			IOwnedCollectionItem item = newValue as IOwnedCollectionItem;
			if (item != null && item.Owner != null)
				throw new Exception("The added item already has the owner.");

			Type itemType = GetItemType();
			if (itemType != null && !itemType.IsInstanceOfType(newValue))
				throw new Exception(string.Format("Item of type [{0}] can't be added to the collection, item must be derived from [{1}].", newValue.GetType().FullName, itemType.FullName));

			base.OnSet(index, oldValue, newValue);
		}

		///<summary>
		/// Notification that an item has been set.
		///</summary>
		///<seealso cref="M:System.Collections.CollectionBase.OnSetComplete(System.Int32,System.Object,System.Object)"></seealso>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			// The new item is attached before the old one is detached. If both are the same
			// object, its Owner ends up null.
			IOwnedCollectionItem item = newValue as IOwnedCollectionItem;
			if (item != null)
				item.Owner = this;
			item = oldValue as IOwnedCollectionItem;
			if (item != null)
				item.Owner = null;
			base.OnSetComplete(index, oldValue, newValue);
		}

		#endregion

		/// <summary>
		/// Gets the type of the item in collection.
		/// The type of each added item is checked to be derived of this type.
		/// By default this property returns null and no type checking made.
		/// </summary>
		protected internal virtual Type GetItemType()
		{
			return null;
		}

		#region properties

		/// <summary>
		/// Gets the owner of the collection.
		/// </summary>
		[Browsable(false)]
		public new ICollectionOwner Owner
		{
			get
			{
				// A cast rather than as, so an owner that is not an ICollectionOwner makes this
				// getter throw.
				return (ICollectionOwner)base.Owner;
			}
			internal set
			{
				base.Owner = value;
			}
		}
		#endregion
	}

	/// <summary>
	/// Collection base class for the collection, which items are owned by the collection.
	/// When items are removed the collection account it and resets the owner of the item.
	/// In addition to OwnedCollection class this class raises public events like Changing and Changed.
	/// </summary>
	[DoNotObfuscate()]
	internal class EventCollection : OwnedCollection
	{
		/// <summary>
		/// Create new instance of the EventCollection object
		/// </summary>
		internal EventCollection() : base() {}

		/// <summary>
		/// Create new instance of the EventCollection object with specified owner
		/// </summary>
		/// <param name="owner"></param>
		public EventCollection(ICollectionOwner owner) : base(owner) {}

		#region similar events

		///<summary>
		/// Notification that the collection is about to be cleared.
		///</summary>
		///<seealso cref="M:System.Collections.CollectionBase.OnClear"></seealso>
		protected override void OnClear()
		{
			// Base runs first, so the owner is notified and the items are detached before Changing
			// fires.
			base.OnClear();
			// Reset carries no items and the index -1. Handlers must reread the whole collection.
			if (m_changingHandler != null)
				m_changingHandler(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.Reset, null, null, -1));
		}

		///<summary>
		/// Notification that the collection has been cleared.
		///</summary>
		///<seealso cref="M:System.Collections.CollectionBase.OnClearComplete"></seealso>
		protected override void OnClearComplete()
		{
			// Changed fires last, after the owner has seen the completed change.
			base.OnClearComplete();
			if (m_changeHandler != null)
				m_changeHandler(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.Reset, null, null, -1));
		}

		///<summary>
		/// Notification that an item is about to be inserted.
		///</summary>
		///<seealso cref="M:System.Collections.CollectionBase.OnInsert(System.Int32,System.Object)"></seealso>
		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);
			// If the owner checks in the base threw, Changing is never raised for the rejected
			// item.
			if (m_changingHandler != null)
				m_changingHandler(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.InsertItem, null, value, index));
		}

		///<summary>
		/// Notification that an item has been inserted.
		///</summary>
		///<seealso cref="M:System.Collections.CollectionBase.OnInsertComplete(System.Int32,System.Object)"></seealso>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			if (m_changeHandler != null)
				m_changeHandler(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.InsertItem, null, value, index));
		}

		///<summary>
		/// Notification that an item is about to be removed.
		///</summary>
		///<seealso cref="M:System.Collections.CollectionBase.OnRemove(System.Int32,System.Object)"></seealso>
		protected override void OnRemove(int index, object value)
		{
			base.OnRemove(index, value);
			if (m_changingHandler != null)
				m_changingHandler(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.DeleteItem, value, null, index));
		}

		///<summary>
		/// Notification that an item was removed.
		///</summary>
		///<seealso cref="M:System.Collections.CollectionBase.OnRemoveComplete(System.Int32,System.Object)"></seealso>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			if (m_changeHandler != null)
				m_changeHandler(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.DeleteItem, value, null, index));
		}

		///<summary>
		/// Notification that an item is about to be set.
		///</summary>
		///<seealso cref="M:System.Collections.CollectionBase.OnSet(System.Int32,System.Object,System.Object)"></seealso>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			base.OnSet(index, oldValue, newValue);
			if (m_changingHandler != null)
				m_changingHandler(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.SetItem, oldValue, newValue, index));
		}

		///<summary>
		/// Notification that an item has been set.
		///</summary>
		///<seealso cref="M:System.Collections.CollectionBase.OnSetComplete(System.Int32,System.Object,System.Object)"></seealso>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			if (m_changeHandler != null)
				m_changeHandler(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.SetItem, oldValue, newValue, index));
		}

		#endregion

		private EventCollectionChangeEventHandler m_changingHandler;
		private EventCollectionChangeEventHandler m_changeHandler;

		///<summary>
		/// Occurs when the collection is changing
		///</summary>
		public event EventCollectionChangeEventHandler Changing
		{
			add	{ m_changingHandler += value; }
			remove { m_changingHandler -= value; }
		}

		///<summary>
		/// Occurs when the collection is changed
		///</summary>
		public event EventCollectionChangeEventHandler Changed
		{
			add	{ m_changeHandler += value; }
			remove { m_changeHandler -= value; }
		}
	}

	/// <summary>
	/// Class specifies the data for the Collection changed event.
	/// </summary>
	[DoNotObfuscate()]
	internal class EventCollectionChangeEventArgs : EventArgs
	{
		private EventCollectionChangeTypeEnum m_changeType;
		private object m_oldItem;
		private object m_newItem;
		private int m_index;


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="changeType">The EventCollectionChangeTypeEnum value, which specifies the change type of the collection.</param>
		/// <param name="oldItem">The object that was removed or replaced.</param>
		/// <param name="newItem">The object that was inserted or set.</param>
		/// <param name="index">Index of removed or inserted item</param>
		public EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum changeType, object oldItem, object newItem, int index)
		{
			m_changeType = changeType;
			m_oldItem = oldItem;
			m_newItem = newItem;
			m_index = index;
		}
		/// <summary>
		/// Constructor
		/// </summary>
		public EventCollectionChangeEventArgs() : this(EventCollectionChangeTypeEnum.Reset, null, null, -1) {}

		/// <summary>
		/// Gets the change type that occurred in the collection.
		/// </summary>
		public EventCollectionChangeTypeEnum ChangeType {get {return m_changeType;}}

		/// <summary>
		/// Gets the object that was removed or replaced.
		/// </summary>
		public object OldItem {get {return m_oldItem;}}

		/// <summary>
		/// Gets the object that was inserted or set.
		/// </summary>
		public object NewItem {get {return m_newItem;}}

		/// <summary>
		/// Gets the index in the collection at which a change occurred.
		/// </summary>
		public object Index {get {return m_index;}}			
	}

  /// <summary>
  /// Base class for sorted lists, which report their changes to the owner.
  /// </summary>
  [DoNotObfuscate()]
	internal class OwnedFastListBase : FastList
  {
    [C1ParentReference]
    private object m_owner;

    protected OwnedFastListBase()
    {
    }

    public OwnedFastListBase(object owner)
    {
      this.m_owner = owner;
    }

    /// <summary>
    /// The collection owner
    /// </summary>
    private ICollectionOwner CollectionOwner
    {
      get { return m_owner as ICollectionOwner; }
    }

    protected virtual void OnRemove(int index, object item)
    {
			if (CollectionOwner != null)
				CollectionOwner.OnRemove(this, index, item);
    }

    protected virtual void OnRemoveComplete(int index, object item)
    {
			if (CollectionOwner != null)
				CollectionOwner.OnRemoveComplete(this, index, item);
    }

    protected virtual void OnInsert(int index, object item)
    {
			if (CollectionOwner != null)
				CollectionOwner.OnInsert(this, index, item);
    }

    protected virtual void OnInsertComplete(int index, object item)
    {
			if (CollectionOwner != null)
				CollectionOwner.OnInsertComplete(this, index, item);
    }

    protected virtual void OnClear()
    {
			if (CollectionOwner != null)
				CollectionOwner.OnClear(this);
    }

    protected virtual void OnClearComplete()
    {
			if (CollectionOwner != null)
				CollectionOwner.OnClearComplete(this);
    }

    #region protected methods

    protected override void RemoveAt(int index)
    {
      // The item is read before removal so the owner can be told what was removed, and at which
      // index.
      object obj = this.InnerList[index];
      OnRemove(index, obj);
      base.RemoveAt(index);
      OnRemoveComplete(index, obj);
    }

    protected override void Insert(int index, object obj)
    {
      // The index comes from the binary search in FastList.Add. The owner sees the sorted
      // position.
      OnInsert(index, obj);
      base.Insert(index, obj);
      OnInsertComplete(index, obj);
    }

    #endregion


    #region IList Members

    public override void Clear()
    {
      OnClear();
      base.Clear();
      OnClearComplete();
    }

    #endregion

    [Browsable(false)]
    public object Owner
    {
      get { return this.m_owner; }
      internal set { this.m_owner = value; }
    }
  }
}
namespace C1.FenleVelClient.Util
{
  /// <summary>
  /// Fast list without object add and persistence errors.
  /// </summary>
  [DoNotObfuscate()]
  internal class FastList : System.Collections.IList
  {
    List<object> m_innerList = new List<object>();

    /// <summary>
    /// Binary search over the list, which must be kept sorted and hold only IComparable items.
    /// Returns true with the match index, or false with the insertion point. For example, searching
    /// 4 in {1,3,5} ends with index 2.
    /// </summary>
    protected bool FindObjectIndex(object obj, out int index)
    {
      if (m_innerList.Count == 0)
      {
        index = 0;
        return false;
      }

      int lowBoundary = 0;
      int highBoundary = m_innerList.Count - 1;

      do
      {
        // Written as (high-low)/2+low so that large bounds can't overflow the sum.
        index = (highBoundary - lowBoundary) / 2 + lowBoundary;
        int cmp = ((IComparable)m_innerList[index]).CompareTo(obj);
        if (cmp == 0)
          return true;
        else if (cmp < 0)
          lowBoundary = index + 1;
        else
          highBoundary = index - 1;
      }
      while (lowBoundary <= highBoundary);

      index = lowBoundary;
      return false;
    }

    protected int Add(System.IComparable obj)
    {
      int index;
      bool res = FindObjectIndex(obj, out index);
      // An item that compares equal is rejected, so every key in the list is unique.
      if (res)
        throw new Exception("Same object already exists.");

      Insert(index, obj);
      return index;
    }

    protected void Remove(object obj)
    {
      int index;
      bool res = FindObjectIndex(obj, out index);
      if (res)
        RemoveAt(index);
    }

    protected virtual void Insert(int index, object obj)
    {
      m_innerList.Insert(index, obj);
    }

    protected virtual void RemoveAt(int index)
    {
      m_innerList.RemoveAt(index);
    }

    protected List<object> InnerList
    {
      get
      {
        return m_innerList;
      }
    }

    /// <summary>
    /// Appends with no sorting. Data being deserialized must already be in order, or later searches
    /// give wrong results.
    /// </summary>
    internal void AddWhenDeserialize(object item)
    {
      InnerList.Add(item);
    }

    #region IList Members

    public virtual void Clear()
    {
      this.m_innerList.Clear();
    }

    public int IndexOf(object obj)
    {
      int index;
      bool res = FindObjectIndex(obj, out index);
      if (res)
        return index;

      return -1;
    }

    #endregion

    #region implementation of IList Members

    /// <summary>
    /// Enumerates the live list. Changing it while enumerating throws from List&lt;T&gt;.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return m_innerList.GetEnumerator();
    }

    void System.Collections.ICollection.CopyTo(Array array, int index)
    {
      // Only an object[] target works here. Any other array type fails the cast.
      m_innerList.CopyTo((object[])array, index);
    }

    int System.Collections.ICollection.Count
    {
      get
      {
        return m_innerList.Count;
      }
    }

    bool System.Collections.ICollection.IsSynchronized
    {
      get
      {
        return ((System.Collections.ICollection)m_innerList).IsSynchronized;
      }
    }

    object System.Collections.ICollection.SyncRoot
    {
      get
      {
        return ((System.Collections.ICollection)m_innerList).SyncRoot;
      }
    }

    int System.Collections.IList.Add(object value)
    {
      return Add((IComparable)value);
    }

    void System.Collections.IList.Clear()
    {
      Clear();
    }

    bool System.Collections.IList.Contains(object value)
    {
      // A linear equality test, unlike IndexOf, which uses CompareTo. The two can disagree for
      // items that compare equal but are not Equals.
      return m_innerList.Contains(value);
    }

    int System.Collections.IList.IndexOf(object value)
    {
      return IndexOf(value);
    }

    void System.Collections.IList.Insert(int index, object value)
    {
      // Positional insert would break the sort order. Add chooses the position.
      throw new NotSupportedException();
    }

    bool System.Collections.IList.IsFixedSize
    {
      get
      {
        return false;
      }
    }

    bool System.Collections.IList.IsReadOnly
    {
      get
      {
        return false;
      }
    }

    void System.Collections.IList.Remove(object value)
    {
      Remove(value);
    }

    void System.Collections.IList.RemoveAt(int index)
    {
      RemoveAt(index);
    }

    object System.Collections.IList.this[int index]
    {
      get
      {
        return m_innerList[index];
      }
      set
      {
        // Replacing by index could break the sort order, so it is rejected.
        throw new NotSupportedException();
      }
    }

    #endregion
  }
}
namespace C1.FenleVelClient
{
	/// <summary>
	/// Collection base class for the collection, which items are owned by the collection.
	/// When items are removed the collection account it and resets the owner of the item.
	/// </summary>
	[DoNotObfuscate()]
	internal class OwnedFastList : OwnedFastListBase
	{
		/// <summary>
		/// CTOR of the OwnedFastList.
		/// Protected because this class has to be inherited.
		/// </summary>
		protected OwnedFastList() : base(){}

		/// <summary>
		/// Create new instance of the OwnedFastList object with specified owner
		/// </summary>
		/// <param name="owner"></param>
		public OwnedFastList(ICollectionOwner owner) : base(owner){}

		#region similar events

		///<summary>
		/// Notification that the list is about to be cleared.
		/// Resets the Owner property of the items.
		///</summary>
		protected override void OnClear()
		{
			// Items are detached before the owner is notified. Unlike OwnedCollection there is no
			// set path, because FastList forbids it.
			foreach (Object obj in InnerList)
			{
				IOwnedCollectionItem item = obj as IOwnedCollectionItem;
				if (item != null)
					item.Owner = null;
			}
			base.OnClear();
		}

		///<summary>
		/// Notification that an item is about to be inserted.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			IOwnedCollectionItem item = value as IOwnedCollectionItem;
			// An item may be owned by only one list at a time.
			if (item != null && item.Owner != null)
				throw new Exception("The added item already has the owner.");

			Type itemType = GetItemType();
			if (itemType != null && !itemType.IsInstanceOfType(value))
				throw new Exception(string.Format("Item of type [{0}] can't be added to the collection, item must be derived from [{1}].", value.GetType().FullName, itemType.FullName));

			base.OnInsert(index, value);
		}

		///<summary>
		/// Notification that an item has been inserted.
		///</summary>
		protected override void OnInsertComplete(int index, object value)
		{
			IOwnedCollectionItem item = value as IOwnedCollectionItem;
			if (item != null)
				item.Owner = this;
			base.OnInsertComplete(index, value);
		}

		///<summary>
		/// Notification that an item was removed from collection.
		///</summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			IOwnedCollectionItem item = value as IOwnedCollectionItem;
			if (item != null)
				item.Owner = null;
			base.OnRemoveComplete(index, value);
		}

		#endregion
		
		/// <summary>
		/// Gets the type of the item in collection.
		/// The type of each added item is checked to be derived of this type.
		/// By default this property returns null and no type checking made.
		/// </summary>
		protected internal virtual Type GetItemType()
		{
			return null;
		}

		#region properties

		/// <summary>
		/// Gets or sets the owner of the collection.
		/// </summary>
		[Browsable(false)]
		public new ICollectionOwner Owner
		{
			get
			{
				return (ICollectionOwner)base.Owner;
			}
			internal set
			{
				base.Owner = value;
			}
		}
		#endregion
	}

  /// <summary>
  /// Represents the page numbering change information.
  /// </summary>
  [DoNotObfuscate()]
	[TypeConverter(typeof(PageNumberingChange.TypeConverter))]
	internal class PageNumberingChange : IC1NativeSerializable
  {
		#region construction

		internal PageNumberingChange() {}
    
    /// <summary>
    /// Creates new instance of the <see cref="PageNumberingChange"/> class with specified mode and value.
    /// </summary>
    /// <param name="mode">Page numbering change mode.</param>
    /// <param name="value">Page numbering change value.</param>
    public PageNumberingChange(PageNumberingChangeModeEnum mode, int value)
    {
      m_mode = mode;
      m_value = value;
    }
    
    #region IC1NativeSerializable Members

    internal virtual void NS_Serialize(C1WriterBase writer)
    {
      writer.WriteEnum((int)m_mode);
      writer.WriteInt(m_value);
    }

    internal virtual void NS_Deserialize(C1ReaderBase reader)
    {
      // Must read the mode first, then the value, matching the order NS_Serialize writes them.
      // ReadEnd then closes the object.
      m_mode = (PageNumberingChangeModeEnum)((int)reader.ReadEnum());
      m_value = reader.ReadInt();
      reader.ReadEnd();      
    }

    #endregion

    #endregion

    /// <summary>
    /// Helper method, which returns the real page number using current page number as a parameter.
    /// </summary>
    /// <param name="curPageNo">Current page number.</param>
    /// <returns>Real page number which should be used for the current page.</returns>
    public int GetPageNo(int curPageNo)
    {
      // Set makes the current page take m_value. Increment adds to the current number, so 5 with
      // Increment 3 gives 8. Any other mode leaves the number unchanged.
      switch (m_mode)
      {
        case PageNumberingChangeModeEnum.Set:
          return m_value;
        case PageNumberingChangeModeEnum.Increment:
          return curPageNo + m_value;
        default:
          return curPageNo;
      }
    }

    public override string ToString()
    {
      // Produces "Mode,Value", for example "Increment,3", which is the exact form Parse accepts.
      return string.Format("{0},{1}", m_mode, m_value);
    }

    /// <summary>
    /// Parses PageNumberingChange value from string.
    /// </summary>
    public static PageNumberingChange Parse(string s, bool throwException)
    {
      // Needs exactly one comma, so a mode and a number only. A null s throws from Split
      // regardless of throwException.
      string[] values = s.Split(new char[] { ',' });
      if (values.Length != 2)
      {
        if (!throwException)
          return null;
        else
          throw new Exception(string.Format("String [{0}] does not represent an instance of type [{1}].",
            s, typeof(PageNumberingChange).Name));
      }

      try
      {
        PageNumberingChangeModeEnum mode = (PageNumberingChangeModeEnum)Enum.Parse(typeof(PageNumberingChangeModeEnum), values[0]);
        // A null provider means the current culture's number format is used.
        int value = Int32.Parse(values[1], null);
        return new PageNumberingChange(mode, value);
      }
      catch
      {}
      // Any parse failure ends up here. throwException chooses between returning null and throwing
      // one uniform message.
      if (!throwException)
        return null;
      else
        throw new Exception(string.Format("String [{0}] does not represent an instance of type [{1}].",
          s, typeof(PageNumberingChange).Name));
    }

    #region properties

    /// <summary>
    /// Gets page numbering change mode.
    /// </summary>
    public PageNumberingChangeModeEnum Mode { get {return m_mode;}}
    
    /// <summary>
    /// Gets page numbering change value.
    /// </summary>
    public int Value { get {return m_value;}}

    #endregion

    #region IC1NativeSerializable Members

    void IC1NativeSerializable.Serialize(C1WriterBase writer)
    {
      NS_Serialize(writer);
			}

    void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
    {
      NS_Deserialize(reader);
    }

    #endregion

		#region fields

		PageNumberingChangeModeEnum m_mode;
		int m_value;

		#endregion

		#region private classes

		public class TypeConverter : TypeConverterBase
		{
			protected override object ObjFromString(ITypeDescriptorContext context, string str)
			{
				// Parses in throwing mode, so bad text in a designer reports an error instead of
				// producing null.
				return PageNumberingChange.Parse(str, true);
			}

			protected override string StringFromObj(ITypeDescriptorContext context, object o)
			{
				return o == null ? string.Empty : o.ToString();
			}
		}

		#region serialization

		/// <summary>
		/// Start of serialization private ids.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;

		#endregion

		#endregion
	}
}
