using System;
using System.Collections;
using System.Globalization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Strongly-typed read-write collection of C1.Data.SchemaObjects.ViewRelation objects.
	/// </summary>
	public class ViewRelationCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Diagram that owns these relations; its schema is marked modified on change.
		/// </summary>
		private Diagram owner;

		#region constructor
		
		// This is the internal constructor of the C1.Data.SchemaObjects.ViewRelationCollection
		// object. This object is used to collect view relations that belong to a
		// C1.Data.SchemaObjects.Diagram object. The SchemaObjects objects usually provide this collection
		// object through their properties. ViewRelationCollection objects are thus created internally, they are not
		// intended for direct use.

		internal ViewRelationCollection(Diagram diagram) : base()
		{
			this.owner = diagram;
		}
		#endregion

		#region invokeable methods
		#region indexers

		/// <summary>
		/// Returns a reference to relation at the specified index.
		/// Read-only property.
		/// </summary>
		public ViewRelation this[int index] 
		{
			get { return (ViewRelation)base.List[index]; }
		}

		/// <summary>
		/// Returns the index of a specified relation in the collection.
		/// </summary>
		/// <param name="name">the name of the relation to search for</param>
		/// <returns>the index of the relation</returns>
		public int IndexOf(string name)
		{
			// Name matching ignores case using the invariant culture; the first match wins.
			for (int i = 0; i < base.Count; i++)
				if (String.Compare(this[i].Name, name, true, CultureInfo.InvariantCulture) == 0)
					return i;		
			return -1;
		}

		/// <summary>
		/// Returns the index of a specified relation in the collection.
		/// </summary>
		/// <param name="viewRelation">the relation to search for</param>
		/// <returns>the index of the relation</returns>
		public int IndexOf(ViewRelation viewRelation)
		{
			// Compares by reference, not by name.
			for (int i = 0; i < base.Count; i++)
				if (this[i] == viewRelation)
					return i;		
			return -1;
		}

		/// <summary>
		/// Returns a reference to the relation with a specified name.
		/// Read-only property.
		/// </summary>
		public ViewRelation this[string name] 
		{
			get 
			{ 
				int index = IndexOf(name);
				return index==-1 ? null : this[index]; 
			}
		}
		#endregion

		#region public add/remove methods

		/// <summary>
		/// Adds a specified relation to the collection.
		/// </summary>
		/// <param name="obj">An object to add to the collection.</param>
		public void Add(ViewRelation obj)
		{
			// Unlike TableViewCollection.Add, this does not attach the relation to the diagram.
			base.List.Add(obj);
		}

		/// <summary>
		/// Inserts a specified relation at a specified index in the collection.
		/// </summary>
		/// <param name="index">The index where the relation should be inserted</param>
		/// <param name="obj">An object to add to the collection.</param>
		public void Insert(int index, ViewRelation obj)
		{
			// The insert and remove notifications still fire for every change made through List.
			base.List.Insert(index, obj);
		}

		/// <summary>
		/// Removes a specified relation from the collection.
		/// </summary>
		/// <param name="obj">An object to remove from the collection.</param>
		public void Remove(ViewRelation obj)
		{
			base.List.Remove(obj);
		}

		/// <summary>
		/// Copies the ViewRelationCollection to a ViewRelation[] object.
		/// </summary>
		/// <param name="array">A references to the ViewRelation[] object where the relations will be copied</param>
		/// <param name="index">The index indicating where in the ViewRelation[] object the relations should be placed</param>
		public void CopyTo(ViewRelation[] array, int index)
		{
			((ICollection)base.List).CopyTo(array, index);
		}
		#endregion

		#region helper methods

		/// <summary>
		/// Returns a value indicating whether the collection contains relation with the
		/// specified name.
		/// </summary>
		public bool Contains(string name)
		{
			return IndexOf(name) >= 0;
		}
		#endregion

		#endregion

		#region ICollectionBase overrides

		/// <summary>
		/// Runs after each insert; the SchemaManager is notified first, then the schema is marked
		/// modified.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			// When a relation is added, notify the SchemaManager
			ViewRelation viewRelation = (ViewRelation)value;
			SchemaManager.OnViewRelationAdded(viewRelation);
			// refresh the relations owner C1.Data.SchemaObjects.Schema
			if (owner != null) SchemaManager.MarkSchemaModified(owner.Schema);
		}

		/// <summary>
		/// Relations carry no fetch index, so removal only notifies and marks the schema modified.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			// When a relation is removed, notify the SchemaManager
			ViewRelation viewRelation = (ViewRelation)value;
			SchemaManager.OnViewRelationRemoved(viewRelation);
			// refresh the relations owner C1.Data.SchemaObjects.Schema
			if (owner != null) SchemaManager.MarkSchemaModified(owner.Schema);
		}
		#endregion
	}
}
