namespace C1.C1DataExtender
{
	/// <summary>
	/// Collection of table schemas keyed by table alias.
	/// </summary>
	public class C1ViewSchemaTableCollection : ImmutableKeyedCollectionBase
	{
		/// <summary>
		/// Only this assembly can create the collection; outside code only reads it through the
		/// indexers.
		/// </summary>
		internal C1ViewSchemaTableCollection()
		{
		}

		/// <summary>
		/// Gets item by position index.
		/// </summary>
		public SchemaExtender.DataTableExtender this[int index]
		{
			get
			{
				return (SchemaExtender.DataTableExtender)this.List[index];
			}
		}

		/// <summary>
		/// Gets table schema by table alias.
		/// </summary>
		public SchemaExtender.DataTableExtender this[string tableAlias]
		{
			get
			{
				return (SchemaExtender.DataTableExtender)this.List[tableAlias];
			}
		}

		/// <summary>
		/// Adds table schema into the collection.
		/// </summary>
		internal void AddTable(string tableAlias, SchemaExtender.DataTableExtender tableSchema)
		{
			// The alias becomes the key that the string indexer reads back.
			this.List.Add(tableSchema, tableAlias);
		}
	}
}
