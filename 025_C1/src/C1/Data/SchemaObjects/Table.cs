/*
 * Provides the shared base for schema tables: a name, a field collection, designer layout data,
 * and the update settings that control how changes are written back. Each constructor builds the
 * field collection and design info through create, which also adds the table to its owner schema
 * when one is already known. After XML loading, AfterDeserialize attaches the owner schema and
 * lets each field rebind to the table. TableFieldCollection binds fields to their table on add and
 * insert, and reports additions, removals and clears to the schema manager through the
 * CollectionBase hooks.
 */
namespace C1.Data.SchemaObjects {
	using System;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using System.Drawing.Design;
	using System.Data;
	using System.Collections;
	using System.Xml;
	using C1.Util;
	using C1.Util.Localization;
	using C1.Util.Xml;
	using C1.Util.Xml.Serialization;
	using C1.Data.Design;
	using C1.Util.Data;
	using C1.Data.Tools;
	using global::C1.Data;

	/// <summary>
	/// Abstract class for DataSet-member tables.
	/// </summary>
	public abstract class Table: BaseTable {
		private TableFieldCollection tableFields;
		private C1.Data.Designer.DesignTimeInfo designTimeInfo;
		/// <summary>
		/// Empty by default, and ToString returns it, so an unnamed table displays as an empty
		/// string.
		/// </summary>
		private string name = "";

		/// <summary>
		/// These defaults match the DefaultValue attributes on the properties below, so values
		/// equal to them are omitted when XML is written.
		/// </summary>
		private TableUpdateLocateModeEnum updateLocateMode = TableUpdateLocateModeEnum.PrimaryKeyAndChangedFields;
		private TableUpdateRefreshModeEnum updateRefreshMode = TableUpdateRefreshModeEnum.IfPossible;
		private bool ignoreDeleteError = true;

		#region Constructors

		protected Table(Schema schema, C1DataRow userObjPrototype): base(schema, userObjPrototype) {
			create();
		}
		
		protected Table(Schema schema): base(schema) {
			create();
		}

		protected Table() {
			create();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString() {
			return name;
		}

		#endregion

		#region Object model

		/// <include file='CodeComments/Table.xml' path='Table/AfterDeserialize/*'/>
		protected internal virtual void AfterDeserialize(Schema schema) {
			// OwnerSchema is set before the fields are restored, so each field's AfterDeserialize
			// can reach the schema through this table.
			this.OwnerSchema = schema;

			foreach (TableField tableField in this.tableFields) {
				tableField.AfterDeserialize(this);
			}
		}

		/// <summary>
		/// Runs after the base constructor, so OwnerSchema is whatever BaseTable left. The table
		/// joins its schema's Tables only when OwnerSchema is non-null, which matters for the
		/// parameterless constructor that passes no schema.
		/// </summary>
		private void create() {
			designTimeInfo = new C1.Data.Designer.DesignTimeInfo();
			// The back-reference lets the designer data find its table; the DesignInfo setter
			// keeps this object so the link is not lost.
			designTimeInfo.Owner = this;

			tableFields = new TableFieldCollection(this);

			if (OwnerSchema != null) {
				OwnerSchema.Tables.Add(this);
			}
		}

		/// <include file='CodeComments/Table.xml' path='Table/Schema/*'/>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizableDescription("Table.Schema", "Gets the schema to which the table belongs.")]
		[LocalizableCategory("Schema")]
		public Schema Schema {
			get { return OwnerSchema; }
		}

		/// <include file='CodeComments/Table.xml' path='Table/Name/*'/>
		[XmlAttribute, LocalizableDescription("Table.Name", "Gets or sets the name of the table."), LocalizableCategory("Data")]
		public override string Name {
			get { return name; }
			// Renaming raises an object-changed notice, unlike the update settings below, which
			// raise a schema-changed notice.
			set {
				name = value;
				SchemaManager.NotifyObjectChanged(this);
			}
		}

		/// <include file='CodeComments/Table.xml' path='Table/Fields/*'/>
		[Browsable(false)]
		[LocalizableDescription("Table.Fields", "Gets the collection of table fields.")]
		[LocalizableCategory("Data")]
		public TableFieldCollection Fields {
			get { return tableFields; }
		}

		/// <include file='CodeComments/Table.xml' path='Table/UpdateLocateMode/*'/>
		[XmlAttribute, DefaultValue(TableUpdateLocateModeEnum.PrimaryKeyAndChangedFields)]
		[LocalizableDescription("Table.UpdateLocateMode", "Gets or sets a value specifying which field values participate in locating the database record for update.")]
		[LocalizableCategory("Update")]
		public virtual TableUpdateLocateModeEnum UpdateLocateMode {
			get { return updateLocateMode; }
			set {
				updateLocateMode = value;
				SchemaManager.NotifySchemaChanged(OwnerSchema);
			}
		}

		/// <include file='CodeComments/Table.xml' path='Table/UpdateRefreshMode/*'/>
		[XmlAttribute, DefaultValue(TableUpdateRefreshModeEnum.IfPossible)]
		[LocalizableDescription("Table.UpdateRefreshMode", "Gets or sets a value specifying how refresh after updating the database is done.")]
		[LocalizableCategory("Update")]
		public virtual TableUpdateRefreshModeEnum UpdateRefreshMode {
			get { return updateRefreshMode; }
			set {
				updateRefreshMode = value;
				SchemaManager.NotifySchemaChanged(OwnerSchema);
			}
		}

		/// <include file='CodeComments/Table.xml' path='Table/IgnoreDeleteError/*'/>
		[XmlAttribute, DefaultValue(true)]
		[LocalizableDescription("Table.IgnoreDeleteError", "Gets or sets a value indicating whether the absence of a record to delete in the database is interpreted as an error.")]
		[LocalizableCategory("Update")]
		public virtual bool IgnoreDeleteError {
			get { return ignoreDeleteError; }
			set {
				ignoreDeleteError = value;
				SchemaManager.NotifySchemaChanged(OwnerSchema);
			}
		}

		/// <include file='CodeComments/Table.xml' path='Table/PrimaryKey/*'/>
		public override string PrimaryKey {
			// Recomputed on every read as a comma-separated list of key field names in collection
			// order. For fields Id (key), Name and Code (key), it yields "Id, Code". With no key
			// fields the result is an empty string.
			get {
				string str = "";

				foreach (TableField tableField in tableFields) {
					if (tableField.PrimaryKey) {
						if (str.Length != 0) str += ", ";
						str += tableField.Name;
					}
				}

				return str;
			}
		}

		/// <include file='CodeComments/Table.xml' path='Table/DesignInfo/*'/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1.Data.Designer.DesignTimeInfo DesignInfo {
			get { return designTimeInfo; }
			// Copies the four layout values into the existing object instead of replacing it, so
			// its Owner link to this table survives. A null value throws NullReferenceException at
			// the first copy.
			set {
				designTimeInfo.Left = value.Left;
				designTimeInfo.Top = value.Top;
				designTimeInfo.Width = value.Width;
				designTimeInfo.Height = value.Height;
			}
		}

		#endregion
	}

	#region TableFieldCollection

	/// <include file="CodeComments/TableFieldCollection.xml" path="TableFieldCollection/TableFieldCollection/*" />
	public class TableFieldCollection: System.Collections.CollectionBase, IMemberTypeEncoder {
		/// <summary>
		/// The owning table, fixed at construction and assigned to every field that is added or
		/// inserted.
		/// </summary>
		private Table _table;

		/// <summary>
		/// Maps field types to stored names, each with a short tag and a qualified name, so field
		/// entries of either form deserialize to DbTableField or CompositeTableField.
		/// </summary>
		static private MemberTypeEncoderHelper _encoderHelper = 
			new MemberTypeEncoderHelper(
				new Object[,] {
					{ typeof(DbTableField), "dbtable"},
					{ typeof(DbTableField), "C1.Data.DbTableField"},
					{ typeof(CompositeTableField), "complex"},
					{ typeof(CompositeTableField), "C1.Data.CompositeTableField"}
				});

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string TypeToString(object o) {return _encoderHelper.TypeToString(o);}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Type StringToType(string str) {return _encoderHelper.StringToType(str);}

		/// <include file='CodeComments/TableFieldCollection.xml' path='TableFieldCollection/TableFieldCollectionCtor/*' />
		internal TableFieldCollection(Table table) {
			this._table = table;
		}
		
		/// <include file="CodeComments/TableFieldCollection.xml" path="TableFieldCollection/IndexOf/*" />
		public int IndexOf(string name) {
			// A linear, case-insensitive search using the invariant culture, so "ID" finds a field
			// named "Id". With duplicate names the first index wins, and -1 means not found.
			for (int i = 0; i < this.Count; i++) {
				if (string.Compare(this[i].Name, name, true, System.Globalization.CultureInfo.InvariantCulture) == 0) return i;
			}

			return -1;
		}

		/// <include file="CodeComments/TableFieldCollection.xml" path="TableFieldCollection/IndexOf1/*" />
		public int IndexOf(TableField field) {
			return this.List.IndexOf(field);
		}

		/// <include file="CodeComments/TableFieldCollection.xml" path="TableFieldCollection/Contains/*" />
		public bool Contains(string name) {
			return this.IndexOf(name) >= 0;
		}

		/// <include file="CodeComments/TableFieldCollection.xml" path="TableFieldCollection/Item_Int/*" />
		public TableField this[int index] {
			get { return (TableField)this.List[index]; }
		}

		/// <include file="CodeComments/TableFieldCollection.xml" path="TableFieldCollection/Item_String/*" />
		public TableField this[string name] {
			get {
				// A missing name gives null rather than an exception, unlike the integer indexer,
				// which throws for a bad index.
				int i = this.IndexOf(name);
				if (i == -1) return null;
				return this[i];
			}
		}

		/// <include file="CodeComments/TableFieldCollection.xml" path="TableFieldCollection/Add/*" />
		public void Add(TableField obj) {
			// The field is bound to the table before List.Add, which fires OnInsertComplete, so
			// NotifyFieldAdded already sees the field's table. Insert follows the same order.
			obj.AssignTable(_table);
			this.List.Add(obj);
		}

		/// <include file="CodeComments/TableFieldCollection.xml" path="TableFieldCollection/CopyTo/*" />
		public void CopyTo(TableField[] array, int index) {
			((ICollection)this.List).CopyTo(array, index);
		}

		/// <include file="CodeComments/TableFieldCollection.xml" path="TableFieldCollection/Insert/*" />
		public void Insert(int index, TableField field) {
			field.AssignTable(_table);
			this.List.Insert(index, field);
		}

		/// <include file="CodeComments/TableFieldCollection.xml" path="TableFieldCollection/Remove/*" />
		public void Remove(TableField obj) {
			// Removal leaves the field's table assignment as it was; only the notification in
			// OnRemoveComplete runs.
			this.List.Remove(obj);
		}

		/// <include file="CodeComments/TableFieldCollection.xml" path="TableFieldCollection/Table/*" />
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Table Table {
			get {return _table;}
		}

		/// <include file="CodeComments/TableFieldCollection.xml" path="TableFieldCollection/OnInsertComplete/*" />
		protected override void OnInsertComplete(int index, object value) {
			TableField tableField = (TableField)value;
			SchemaManager.NotifyFieldAdded(tableField);
		}

		/// <include file="CodeComments/TableFieldCollection.xml" path="TableFieldCollection/OnRemoveComplete/*" />
		protected override void OnRemoveComplete(int index, object value) {
			TableField tableField = (TableField)value;
			SchemaManager.NotifyFieldRemoved(tableField);
		}

		/// <include file="CodeComments/TableFieldCollection.xml" path="TableFieldCollection/OnClearComplete/*" />
		protected override void OnClearComplete() {
			// CollectionBase.Clear fires only this hook, not OnRemoveComplete for each item, so
			// listeners receive a single cleared notice for the table.
			SchemaManager.NotifyFieldsCleared(this.Table);
		}
	}
	#endregion
}
