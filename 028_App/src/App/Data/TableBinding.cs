/*
 * Pairs one Table with the RowsetBase bound to it, on top of the inherited field mappings.
 */
namespace C1.Data
{
	using C1.Data.SchemaObjects;

	internal class TableBinding : FieldMappingCollection
	{
		protected Table table;

		protected RowsetBase binding;

		internal TableBinding(Table table, RowsetBase binding)
		{
			this.table = table;
			this.binding = binding;
		}

		internal RowsetBase GetBinding(Table table)
		{
			// A different table gets null, so callers can probe each binding with the same table.
			if (this.table != table)
			{
				return null;
			}
			return this.binding;
		}

		internal Table Table
		{
			get
			{
				return this.table;
			}
		}

		internal RowsetBase Binding
		{
			get
			{
				return this.binding;
			}
		}
	}
}
