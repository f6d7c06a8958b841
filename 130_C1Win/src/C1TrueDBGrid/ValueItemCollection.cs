using System;
using System.Collections;

namespace C1.Win.C1TrueDBGrid
{
  /// <summary>
  /// Summary description for ValueItemCollection.
  /// </summary>
  public class ValueItemCollection : System.Collections.CollectionBase
  {
    #region private fields
	internal ValueItems Owner = null;
    #endregion

		#region ValueItemCollection object model
		/// <summary>
		/// The ValueItemCollection class constructor
		/// </summary>
		public ValueItemCollection() {}
			
		/// <summary>
		/// Constructs a new instance of the ValueItemCollection class with a given owner.
		/// </summary>
		/// <param name="owner">The owning ValueItems.</param>
		internal ValueItemCollection(ValueItems owner) 
		{
			// May be null; SetOwner can supply the owner later.
			this.Owner = owner;
		}
		#endregion

    #region internal methods
		/// <summary>
		/// Sets the owner of the collection and passes it on to each ValueItem.
		/// </summary>
    internal void SetOwner(ValueItems c) 
    {
      Owner = c;

      // Every item already held is given the new owner, so replacing the owner leaves no item
      // pointing at the previous one.
      foreach (ValueItem vi in this) 
      {
        vi.sOwner(Owner);
      }
    }
    #endregion

    #region Collection-specific items
    
    /// <summary>
    /// Indexer.
    /// </summary>
    public ValueItem this[int index]
    {
      get 
      {
        // Out-of-range reads return null instead of throwing; with three items, both -1 and 3 give
        // null.
        if(index < 0 || index > InnerList.Count-1)
          return null;

        return (ValueItem)this.InnerList[index];
      }
      set 
      { 
        this.InnerList[index] = value; 
      }
    }

    /// <summary>
    /// Add ValueItem to the collection.
    /// </summary>
    /// <param name="vi">Object to add. </param>
    public int Add(ValueItem vi)
    {
      // The item is linked to the owner before it is stored, so it is already linked once it is in
      // the list.
      vi.C1Collection = Owner;
      return this.InnerList.Add(vi);
    }
    
    /// <summary>
    /// CollectionBase calls this before an insert made through its IList view, so items added that
    /// way are also linked to the owning ValueItems.
    /// </summary>
    protected override void OnInsert(int index, Object value) 
    {
      ((ValueItem)value).C1Collection = Owner;
    }


    /// <summary>
    /// Insert at index.
    /// </summary>
    /// <param name="index">Index of item.</param>
    /// <param name="vi">Value item to insert.</param>
    public void Insert(int index, ValueItem vi)
    {
      vi.C1Collection = Owner;
      this.InnerList.Insert(index, vi);
    }

    /// <summary>
    /// Index of item.
    /// </summary>
    /// <param name="vi">Object to find. </param>
    public int IndexOf(ValueItem vi)
    {
      return this.InnerList.IndexOf(vi);
    }
    #endregion
  }
}
