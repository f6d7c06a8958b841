using System;
using System.Collections;
using System.Globalization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Strongly-typed read-write collection of C1.Data.SchemaObjects.TableView objects.
	/// </summary>
	public class TableViewCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Diagram that owns these views; its schema is marked modified on change.
		/// </summary>
		private Diagram owner;

		#region constructor
		
		// This is the internal constructor of the C1.Data.SchemaObjects.TableViewCollection
		// object. This object is used to collect table views that belong to a
		// C1.Data.SchemaObjects.Diagram object. The SchemaObjects objects usually provide this collection
		// object through their properties. TableViewCollection objects are thus created internally, they are not
		// intended for direct use.

		internal TableViewCollection(Diagram diagram) : base()
		{
			this.owner = diagram;
		}
		#endregion

		#region invokeable methods
		#region indexers

		/// <summary>
		/// Returns a reference to table at the specified index.
		/// Read-only property.
		/// </summary>
		public TableView this[int index] 
		{
			get { return (TableView)base.List[index]; }
		}

		/// <summary>
		/// Returns the index of a specified table in the collection.
		/// </summary>
		/// <param name="name">the name of the table to search for</param>
		/// <returns>the index of the table</returns>
		public int IndexOf(string name)
		{
			// Name matching ignores case using the invariant culture, so the first view whose name
			// matches regardless of case is returned.
			for (int i = 0; i < base.Count; i++)
				if (String.Compare(this[i].Name, name, true, CultureInfo.InvariantCulture) == 0)
					return i;		
			return -1;
		}

		/// <summary>
		/// Returns the index of a specified table in the collection.
		/// </summary>
		/// <param name="tableView">the table to search for</param>
		/// <returns>the index of the table</returns>
		public int IndexOf(TableView tableView)
		{
			// Compares by reference, not by name.
			for (int i = 0; i < base.Count; i++)
				if (this[i] == tableView)
					return i;		
			return -1;
		}

		/// <summary>
		/// Returns a reference to the table with a specified name.
		/// Read-only property.
		/// </summary>
		public TableView this[string name] 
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
		/// Adds a specified table to the collection.
		/// </summary>
		/// <param name="obj">An object to add to the collection.</param>
		public void Add(TableView obj)
		{
			((TableView)obj).SetDiagram(owner);
			// Sets the diagram before adding so that the insert notification sees the view already
			// attached; the fetch index is then the new last position.
			base.List.Add(obj);
			((TableView)obj).InternalFetchIndex = owner.TableViews.Count - 1;
		}

		/// <summary>
		/// Inserts a specified table at a specified index in the collection.
		/// </summary>
		/// <param name="index">The index where the table should be inserted</param>
		/// <param name="obj">An object to add to the collection.</param>
		public void Insert(int index, TableView obj)
		{
			// Like Add, Insert calls SetDiagram on the view before inserting it.
			((TableView)obj).SetDiagram(owner);
			base.List.Insert(index, obj);
			((TableView)obj).FetchIndex = index;
			// Views after the insertion point move down by one, so their fetch indexes are raised
			// by one.
			for (int i = index + 1; i < owner.TableViews.Count; i++)
				owner.TableViews[i].InternalFetchIndex++;
		}

		/// <summary>
		/// Removes a specified table from the collection.
		/// </summary>
		/// <param name="obj">An object to remove from the collection.</param>
		public void Remove(TableView obj)
		{
			base.List.Remove(obj);
		}

		/// <summary>
		/// Copies the TableViewCollection to a TableView[] object.
		/// </summary>
		/// <param name="array">A references to the TableView[] object where the tables will be copied</param>
		/// <param name="index">The index indicating where in the TableView[] object the tables should be placed</param>
		public void CopyTo(TableView[] array, int index)
		{
			((ICollection)base.List).CopyTo(array, index);
		}
		#endregion

		#region helper methods

		/// <summary>
		/// Returns a value indicating whether the collection contains tale with the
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
		/// Runs after every insert through List, including Add and Insert.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			// When a table is added, notify the SchemaManager
			TableView tableView = (TableView)value;
			// The SchemaManager is notified before the schema is marked modified.
			SchemaManager.OnTableViewAdded(tableView);
			// refresh the tables owner C1.Data.SchemaObjects.Schema
			if (owner != null) SchemaManager.MarkSchemaModified(owner.Schema);
		}

		/// <summary>
		/// Views whose fetch index is at or above the removed view's index are shifted down by one
		/// to close the gap.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			// When a table is removed, notify the SchemaManager
			TableView tableView = (TableView)value;
			SchemaManager.OnTableViewRemoved(tableView);
			// Fix indices of other table views
			for (int i = 0; i < owner.TableViews.Count; i++)
				if (owner.TableViews[i].InternalFetchIndex >= tableView.InternalFetchIndex)
					owner.TableViews[i].InternalFetchIndex--;
			// refresh the tables owner C1.Data.SchemaObjects.Schema
			if (owner != null) SchemaManager.MarkSchemaModified(owner.Schema);
		}
		#endregion
		/// <summary>
		/// Swaps two positions directly; fetch indexes are left as they were.
		/// </summary>
		internal void Swap(int i1, int i2)
		{
			object obj = base.List[i1];
			base.List[i1] = base.List[i2];
			base.List[i2] = obj;
			if (owner != null) SchemaManager.MarkSchemaModified(owner.Schema);
		}
	}
}
