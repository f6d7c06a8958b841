namespace C1.Data.SchemaObjects {
	using global::C1.Data;

	/// <summary>
	/// Abstract class for simple tables.
	/// </summary>
	public abstract class SimpleTable: Table {

		/// <summary>
		/// Adds no members; exists as the common base for tables that are not composite.
		/// </summary>
		protected SimpleTable(Schema schema, C1DataRow userObjPrototype): base(schema, userObjPrototype) {
		}
		
		protected SimpleTable(Schema schema): base(schema) {
		}

		protected SimpleTable() {
		}
	}
}
