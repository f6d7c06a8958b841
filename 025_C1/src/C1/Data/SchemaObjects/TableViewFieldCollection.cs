/*
 * Keeps the fields of one table view in order, giving typed access over CollectionBase's untyped
 * list, with lookup by name or by field. Every insert or removal, whether through Add, Insert,
 * Remove or the base class, reaches the completion hooks, which raise the SchemaManager add or
 * drop notification and then a schema change when an owner is set. Swap reorders in place and
 * raises only the schema change itself.
 */
using System;
using System.Collections;
using System.ComponentModel;
using C1.Data.SchemaObjects;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Ordered collection of the fields of a table view.
	/// </summary>
	public class TableViewFieldCollection : CollectionBase
	{
		#region Fields

		/// <summary>
		/// Owner given at construction; when null, schema-change notifications are skipped.
		/// </summary>
		private TableView m_tableView;

		#endregion

		#region Constructors

		internal TableViewFieldCollection( TableView tableView )
		{
			this.m_tableView = tableView;
		}

		#endregion

		#region Collection stuff

		public TableViewField this[ int index ]
		{
			get
			{
				return ( TableViewField ) ( List[ index ] );
			}
		}

		public int IndexOf( string name )
		{
			for( int i = 0; i < Count; i++ )
			{
				// Linear scan with string ==, so matching is case-sensitive and the first of any
				// duplicate names wins.
				if( this[ i ].Name == name )
					return i;
			}
			return -1;
		}

		public int IndexOf( TableViewField tableViewField )
		{
			for( int i = 0; i < Count; i++ )
			{
				if( this[ i ] == tableViewField )
					return i;
			}
			return -1;
		}

		public bool Contains( string name )
		{
			return ( IndexOf( name ) >= 0 );
		}

		public TableViewField this[ string name ]
		{
			get
			{
				int index = IndexOf( name );
				// A missing name yields null here, whereas an out-of-range int index fails in the
				// underlying list.
				if( index == -1 )
					return null;
				else
					return this[ index ];
			}
		}

		public void Add( TableViewField obj )
		{
			this.List.Add( obj );
		}
		
		public void CopyTo( TableViewField[] array, int index )
		{
			( ( ICollection ) this.List ).CopyTo( ( Array ) array, index );
		}

		public void Insert( int index, TableViewField obj )
		{
			this.List.Insert( index, obj );
		}

		public void Remove( TableViewField obj )
		{
			this.List.Remove( obj );
		}

		/// <summary>
		/// Table view that owns this collection.
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public TableView TableView
		{
			get
			{
				return this.m_tableView;
			}
		}

		#endregion

		#region Events

		protected override void OnInsertComplete(int index, Object value)
		{
			TableViewField objValue = (TableViewField)value;
			// Runs after the item is stored, so Add and Insert both notify once per field.
			SchemaManager.OnTableViewJoinConditionAdded( objValue );
			if( this.m_tableView != null )
				SchemaManager.OnSchemaChanged( this.m_tableView.DiagramSchema );
		}

		protected override void OnRemoveComplete(int index, Object value)
		{
			TableViewField objValue = (TableViewField)value;
			SchemaManager.OnTableViewJoinConditionDropped( objValue );
			if( this.m_tableView != null )
				SchemaManager.OnSchemaChanged( this.m_tableView.DiagramSchema );
		}
		#endregion

		#region Requested functionality
		/// <summary>
		/// Swaps two items of the collection.
		/// </summary>
		/// <param name="index1">Index of an item</param>
		/// <param name="index2">Index of an other item</param>
		[ EditorBrowsable( EditorBrowsableState.Never )]
		public void Swap(int index1, int index2)
		{
			// Writes through List[] go through the base class's set hooks, not insert or remove,
			// so no add or drop notice fires. Swap(0, 2) on [a, b, c] gives [c, b, a].
			Object temp = this.List[index1];
			this.List[index1] = this.List[index2]; 
			this.List[index2] = temp;
			if( this.m_tableView != null )
				SchemaManager.OnSchemaChanged( this.m_tableView.DiagramSchema );
		}
		#endregion

	}
}
