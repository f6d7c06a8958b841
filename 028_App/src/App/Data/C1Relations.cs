/*
 * Represents each column of a table entity as a RowField that knows its position, its schema
 * definition and the entity that owns it, and gathers these in a typed list. A RowField holds no
 * value itself: Value and HasData ask the owning entity's session, passing the field so the
 * session can find the matching data. ColumnName gives a database column name only for
 * database-backed schema fields.
 */
using System.Data;


namespace C1.Data {
	#region ||-- classes
	/// <summary>
	/// Field in a table.
	/// </summary>
	internal class RowField {
		protected TableEntity owner; 
		protected int ordinal;
		protected C1.Data.SchemaObjects.TableField fieldDef;
		protected string displayName="";
		/// <summary>
		/// Starts at -1 and keeps that value until a caller assigns the field's slot through
		/// ValueIndex.
		/// </summary>
		protected int valueIndex=-1;

		internal RowField(TableEntity owner, int ordinal,C1.Data.SchemaObjects.TableField fieldDef) {
			this.owner=owner;
			this.ordinal = ordinal;
			this.fieldDef = fieldDef;
		}

		internal C1.Data.SchemaObjects.TableField Field {
			get {
				return fieldDef;
			}
		}
		internal string DisplayName {
			get {
				return displayName;
			}
			set {
				displayName = value;
			}
		}
		internal int ValueIndex {
			get {
				return valueIndex;
			}
			set {
				valueIndex = value;
			}
		}
		internal string ColumnName {
			get {
				if (fieldDef == null)
					return "";
				C1.Data.SchemaObjects.DbTableField dbTableField=fieldDef as C1.Data.SchemaObjects.DbTableField;
				if (dbTableField != null)
					return dbTableField.DbFieldName;
				return "";
			}
		}

		internal object Value {
			get {
				return owner.Session.GetValue (this);
			}
		}
		internal bool HasData {
			get {
				return owner.Session.HasValue (this);
			}
		}

		internal TableEntity Entity {
			get {
				return owner;
			}
		}
	}

	/// <summary>
	/// Field collection in a table.
	/// </summary>
	internal class RowFieldCollection:System.Collections.CollectionBase {
		internal RowFieldCollection() {
		}

		internal RowField this[int intIndex] {
			get {
				return (RowField) (List[intIndex]);
			}
		}
		
		internal void Add(RowField field) {
			List.Add (field);
		}
	}


	#endregion
}
