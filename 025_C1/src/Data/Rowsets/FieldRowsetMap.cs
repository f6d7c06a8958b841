/*
 * Holds lookup maps that tie schema objects to the runtime structures built for them: schema
 * fields to rowset fields, a schema table or table view to its internal rowset, and a schema
 * relation to a System.Data.DataRelation. Each map answers only for the exact object reference it
 * was built with and returns null otherwise. Callers can therefore scan a list of maps and take
 * the first non-null answer.
 */
namespace C1.Data {
	using System.Collections;
	using C1.Data.SchemaObjects;

	internal abstract class FieldRowsetMap {

		/// <summary>
		/// Scans the entries in insertion order and returns the first match; it returns null when
		/// the field has never been mapped.
		/// </summary>
		internal RowsetField FindRowset(C1.Data.SchemaObjects.Field localColumn) {
			foreach (FieldRowsetEntry mapping in rowsets) {
				RowsetField dataField = mapping.GetRowsetField(localColumn);
				if (dataField != null) {
					return dataField;
				}
			}
			return null;
		}


		internal void AddRowset(C1.Data.SchemaObjects.Field localColumn, RowsetField rowsetField) {
			//if local table column has no rowset field, bind it in the mapping
			if (FindRowset(localColumn) == null) {
				// Because of the check above, a field keeps its first rowset field and later
				// mappings for the same field are dropped.
				rowsets.Add(new FieldRowsetEntry(localColumn, rowsetField));
			}
		}

		protected ArrayList rowsets = new ArrayList();
	}


	internal class FieldRowsetEntry {

		protected C1.Data.SchemaObjects.Field mappedField;
		protected RowsetField mappedRowsetField;

		internal FieldRowsetEntry(C1.Data.SchemaObjects.Field localTableField, RowsetField localizedDataField) {
			this.mappedField = localTableField;
			this.mappedRowsetField = localizedDataField;
		}


		//gets a rowset field for a local table field
		internal RowsetField GetRowsetField(C1.Data.SchemaObjects.Field localColumn) {
			// The comparison is by reference, so a distinct Field object with the same name or
			// content does not match.
			if (this.mappedField != localColumn) {
				return null;
			} else {
				return mappedRowsetField;
			}
		}
	}


	internal class TableRowsetMap : FieldRowsetMap {

		protected C1.Data.SchemaObjects.Table mappedTable;
		protected InternalRowset mappedRowset;


		internal TableRowsetMap(C1.Data.SchemaObjects.Table localTable, InternalRowset rowset) {
			this.mappedTable = localTable;
			this.mappedRowset = rowset;
		}


		/// <summary>
		/// Returns the rowset only for the same table reference; any other table, including null,
		/// gets null.
		/// </summary>
		internal InternalRowset GetRowset(C1.Data.SchemaObjects.Table localTable) {
			if (this.mappedTable != localTable) {
				return null;
			} else {
				return mappedRowset;
			}
		}

		internal C1.Data.SchemaObjects.Table MappedTable {
			get {
				return mappedTable;
			}
		}

		internal InternalRowset MappedRowset {
			get {
				return mappedRowset;
			}
		}
	}


	internal class TableViewRowsetMap : FieldRowsetMap {

		protected C1.Data.SchemaObjects.TableView mappedTableView;
		protected InternalRowset mappedRowset;
		/// <summary>
		/// Null until SetData is called, and GetData returns it only for the mapped view.
		/// </summary>
		protected TableViewEntry mappedData;


		internal TableViewRowsetMap(C1.Data.SchemaObjects.TableView localTableView, InternalRowset rowset) {
			this.mappedTableView = localTableView;
			this.mappedRowset = rowset;
		}


		internal InternalRowset GetRowset(C1.Data.SchemaObjects.TableView localTableView) {
			if (this.mappedTableView != localTableView) {
				return null;
			} else {
				return mappedRowset;
			}
		}


		internal TableViewEntry GetData(C1.Data.SchemaObjects.TableView localTableView) {
			if (this.mappedTableView != localTableView) {
				return null;
			} else {
				return mappedData;
			}
		}


		internal void SetData(TableViewEntry data) {
			this.mappedData = data;
		}


		internal C1.Data.SchemaObjects.TableView MappedTableView {
			get {
				return mappedTableView;
			}
		}

		internal InternalRowset MappedRowset {
			get {
				return mappedRowset;
			}
		}
	}

	internal class RelationMap {

		protected C1.Data.SchemaObjects.Relation mappedRelation;
		protected System.Data.DataRelation mappedDataRelation;
		protected bool inverse;

		internal RelationMap(C1.Data.SchemaObjects.Relation relationship, System.Data.DataRelation dataRelation, bool inverse) {
			mappedRelation = relationship;
			mappedDataRelation = dataRelation;
			this.inverse = inverse;
		}


		/// <summary>
		/// On a mismatch, inverse is set to false and null is returned, so the out value is
		/// meaningful only when a relation comes back.
		/// </summary>
		internal System.Data.DataRelation GetDataRelation(C1.Data.SchemaObjects.Relation relationship, out bool inverse) {
			if (mappedRelation == relationship) {
				inverse = this.inverse;
				return mappedDataRelation;
			} else {
				inverse = false;
				return null;
			}
		}
	}
}
