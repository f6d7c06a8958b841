/*
 * Represents one table as it takes part in a fetch: its session, table view, parent entity and the
 * view relation linking it to that parent, plus one RowField for each schema field. When a view
 * relation is given, the entity keeps the join conditions built from it and the relation itself
 * when it is a SimpleRelation. The second constructor wraps a bare table with no view, parent or
 * relation, and EntityName then uses the table's name.
 */
using C1.Data.SchemaObjects;


namespace C1.Data {
	internal class TableEntity {
		protected DataSession session;
		protected TableView tableView;
		protected Table table;
		protected TableEntity parent;
		protected RowFieldCollection fields;
		JoinConditionCollection joinConditions;
		ViewRelation viewRelation;
		SimpleRelation simpleRelation;

		internal TableEntity(DataSession session, TableView tableView, TableEntity parent, ViewRelation viewRelation) {
			this.session = session;
			this.tableView = tableView;
			this.table = tableView.Table;
			this.parent = parent;
			this.viewRelation = viewRelation;
			if (viewRelation != null) {
				simpleRelation = viewRelation.Relation as SimpleRelation;
				// Join conditions are built once, at construction, and are null when there is no
				// view relation.
				joinConditions = viewRelation.BuildJoinConditions();
			}
			CreateFields();
		}
		internal TableEntity(DataSession session, Table table) {
			this.session = session;
			this.tableView = null;
			this.table = table;
			CreateFields();
		}

		/// <summary>
		/// Each field's ordinal equals its index in table.Fields, so fields[i] matches
		/// table.Fields[i].
		/// </summary>
		void CreateFields() {
			fields = new RowFieldCollection();
			for (int i = 0; i < table.Fields.Count; i++) {
				TableField tableField = table.Fields[i];
				RowField field = new RowField(this, i, tableField);
				fields.Add(field);
			}
		}

		internal DataSession Session {
			get {
				return session;
			}
		}
		internal TableView TableView {
			get {
				return tableView;
			}
		}
		internal Table Table {
			get {
				return table;
			}
		}
		internal TableEntity Parent {
			get {
				return parent;
			}
		}
		internal RowFieldCollection Fields {
			get {
				return fields;
			}
		}
		internal JoinConditionCollection JoinConditions {
			get {
				return joinConditions;
			}
		}
		internal SimpleRelation SimpleRelation {
			get {
				return simpleRelation;
			}
		}
		internal ViewRelation ViewRelation {
			get {
				return viewRelation;
			}
		}
		internal string EntityName {
			get {
				if (tableView == null)
					return table.Name;
				return tableView.Name;
			}
		}
	}
}
