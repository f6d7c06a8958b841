using System;
using System.Collections;
using System.ComponentModel;

namespace C1.Data.SchemaObjects
{
    /// <summary>
    /// Represents a collection of <see cref="TableViewField"/> objects.
    /// </summary>
    public class TableViewFieldCollection : CollectionBase
    {
		TableView _tableView;
        /// <summary>
        /// Initializes a new collection belonging to the specified table view.
        /// </summary>
		internal TableViewFieldCollection(TableView tableView)
		{
			_tableView = tableView;
		}

        /// <summary>
        /// Gets the <see cref="TableViewField"/> object with the specified index.
        /// </summary>
        public TableViewField this[int index] 
		{
			get
			{
				// The cast throws InvalidCastException if a non-TableViewField entry was placed in
				// the list through the untyped IList interface.
				return (TableViewField) List[index];
			}
		}

		/// <summary>
		/// The index of the TableViewField with the name "Name"
		/// </summary>
		public int IndexOf(string name)
		{
			for (int i = 0; i < Count; i++)
			{
				// Name match is exact and case-sensitive, unlike TableFieldCollection, which
				// ignores case.
				if ( this[i].Name == name )
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// The index of the TableViewField
		/// </summary>
		public int IndexOf(TableViewField tableViewField)
		{
			for (int i = 0; i < Count; i++)
			{
				// Compares references, so an equal-looking but distinct field instance is not
				// found.
				if ( this[i] == tableViewField )
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// if the TableViewField with the name "Name" is contained.
		/// </summary>
		public bool Contains(string name)
		{
			return IndexOf(name) >= 0;
		}

		/// <summary>
        /// Gets the <see cref="TableViewField"/> object with the specified name.
		/// </summary>
        public TableViewField this[string name]
		{
			get
			{
				int index = IndexOf(name);
				// Returns null rather than throwing when no field has the name.
				if (index == -1) return null;
				return this[index];
			}
		}

		/// <summary>
		/// Adds the specified object.
		/// </summary>
		public void Add(TableViewField obj)
		{
			List.Add(obj);
		}

		/// <summary>
		/// Copies the collection to an array, starting at the specified index.
		/// </summary>
		public void CopyTo( TableViewField[] array, int index )
		{
			List.CopyTo( array, index );
		}

		/// <summary>
		/// Inserts the specified object.
		/// </summary>
		public void Insert(int index, TableViewField obj)
		{
			List.Insert(index, obj);
		}

		/// <summary>
		/// Removes the specified object.
		/// </summary>
		public void Remove(TableViewField obj)
		{
			List.Remove(obj);
		}

        /// <summary>
        /// Gets the <see cref="TableView"/> object to which this collection belongs.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TableView TableView
		{
			get { return _tableView; }
		}

		/// <summary>
		/// The OnInsertComplete() scheme.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			TableViewField tableViewField = (TableViewField)value;

			// The diagram is notified even for a collection with no owning view; only the dirty
			// flag needs the view's schema.
			SchemaManager.NotifyDiagramEntityFieldInserted(tableViewField);
			if (_tableView != null)
				SchemaManager.NotifyDirty(_tableView.Schema);
		}

		/// <summary>
		/// The OnRemoveComplete() scheme.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			TableViewField tableViewField = (TableViewField)value;

			// Runs after the item has left the list, so the handler sees the collection without
			// it.
			SchemaManager.NotifyDiagramEntityFieldRemoved(tableViewField);
			if (_tableView != null)
				SchemaManager.NotifyDirty(_tableView.Schema);
		}

        /// <summary>
        /// Swaps two <see cref="TableViewField"/> objects.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void Swap(int index1, int index2)
		{
			// Assigning through List raises OnSet/OnSetComplete, not insert or remove, so no field
			// inserted or removed notifications fire for a swap; only the schema is marked dirty.
			object obj = List[index1];
			List[index1] = List[index2];
			List[index2] = obj;

			if (_tableView != null)
				SchemaManager.NotifyDirty(_tableView.Schema);
		}
    }
}
