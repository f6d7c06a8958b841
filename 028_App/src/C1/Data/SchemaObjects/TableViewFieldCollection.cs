/*
 * Typed list of the fields shown in a table view. Unlike the table field collection, it assigns no
 * owner on add and compares names case-sensitively. It also marks the schema dirty itself after
 * inserts, removals and swaps, besides sending diagram-level insert and remove notices.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace C1.Data.SchemaObjects
{
	public class TableViewFieldCollection : System.Collections.CollectionBase
	{
		private TableView tableView;
  
		internal TableViewFieldCollection( TableView tableView )
		{
			this.tableView = tableView;
		}

    public TableViewField this[int index] {
      get { return (TableViewField)this.List[index]; }
		}

    public int IndexOf(string name)
    {
      for (int i = 0; i < this.Count; i++)
        if (this[i].Name == name)
          return i;
      return -1;
    }

    public int IndexOf(TableViewField tableViewField)
    {
      // Compares each element with the == operator and returns the first hit, or -1.
      for (int i = 0; i < this.Count; i++)
        if (this[i] == tableViewField)
          return i;
      return -1;
    }

    public bool Contains(string name)
    {
      return IndexOf(name) >= 0;
    }

    public TableViewField this[string name]
    {
      get
      {
        int i = this.IndexOf(name);
        if (i == -1)
          return null;
        return (TableViewField)this[i];
      }
    }

    public void Add( TableViewField obj ) {
      this.List.Add( obj );
		}

    public void CopyTo(TableViewField[] array, int index) {
      this.List.CopyTo(array, index);
		}

    public void Insert( int index, TableViewField obj ) {
      this.List.Insert( index, obj );
		}

    public void Remove( TableViewField obj ) {
      this.List.Remove( obj );
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TableView TableView
		{
			get { return this.tableView; }
		}

		protected override void OnInsertComplete(int index, object value)
		{
			TableViewField tableViewField = (TableViewField)value;
			SchemaManager.NotifyDiagramEntityFieldInserted(tableViewField);
			// A collection built with a null view still raises the diagram notice but skips the
			// dirty notice, since no schema is reachable.
			if (this.tableView != null)
			{
				SchemaManager.NotifyDirty(this.tableView.Schema);
			}
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			TableViewField tableViewField = (TableViewField)value;
			SchemaManager.NotifyDiagramEntityFieldRemoved(tableViewField);
			if (this.tableView != null)
			{
				SchemaManager.NotifyDirty(this.tableView.Schema);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Swap(int index1, int index2)
		{
			// Setting through the List indexer bypasses the insert and remove hooks, so only the
			// dirty notice is sent.
			object obj = List[index1];
			List[index1] = List[index2];
			List[index2] = obj;
			if (this.tableView != null)
			{
				SchemaManager.NotifyDirty(this.tableView.Schema);
			}
		}

	}
}
