namespace C1.Data
{
	#region TableBinding

	internal class TableBinding : FieldMapBase
	{
		//the Table that is associated with this binding
		protected SchemaObjects.Table table;
		//the rowset associated with this binding's Table
		protected RowsetBase mapping;

		//constructor
		// Remember Table and its associated rowset.
		internal TableBinding(SchemaObjects.Table t, RowsetBase tableName)
		{
			table = t;
			mapping = tableName;
		}
		// Return mapping if specified table's the same as one associated with this binding.
		internal RowsetBase MappingFor(SchemaObjects.Table t)
		{
			// Casting to object compares references, so any overloaded == on Table is skipped; an
			// equal but distinct Table gets null.
			return (object)table == (object)t ? mapping :  null;
		}
		internal SchemaObjects.Table Table
		{
			get
			{
				return table;
			}
		}
		internal RowsetBase Mapping
		{
			get
			{
				return mapping;
			}
		}
	}

	#endregion //TableBinding

	#region TableViewBinding

	internal class TableViewBinding : FieldMapBase
	{
		//the TableView that is associated with this binding
		protected SchemaObjects.TableView view;
		//the rowset associated with this binding's TableView
		protected RowsetBase tableMapping;
		//the node collection that is associated with view
		protected ViewNodeCollection viewMapping;

		//constructor
		// Remember TableView and its associated rowset.
		internal TableViewBinding(SchemaObjects.TableView tv, RowsetBase tableViewName)
		{
			view = tv;
			tableMapping = tableViewName;
		}
		// Return tableMapping if specified tableView's the same as one associated with this binding.
		internal RowsetBase GetTableMapping(SchemaObjects.TableView tv)
		{
			// Same reference check as MappingFor, so only the exact TableView passed to the
			// constructor gets the rowset.
			return (object)view == (object)tv ? tableMapping : null ;
		}
		// Return viewMapping if specified tableView's the same as one associated with this binding.
		internal ViewNodeCollection GetViewMapping(SchemaObjects.TableView tv)
		{
			// Gives null until SetViewMapping has been called, because the constructor leaves
			// viewMapping unset.
			return (object)view == (object)tv ? viewMapping : null ;
		}
		// Associate specified node collection with this binding.
		internal void SetViewMapping(ViewNodeCollection ts)
		{
			viewMapping = ts;
		}
		internal SchemaObjects.TableView View
		{
			get
			{
				return view;
			}
		}
		internal RowsetBase TableMapping
		{
			get
			{
				return tableMapping;
			}
		}
	}

    #endregion //TableViewBinding
}
