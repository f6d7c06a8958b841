/*
 * Defines a table field that maps directly to a database column. It holds the column name and the
 * flags that decide how the field takes part in SQL inserts and updates. Every setter stores the
 * value and then reports the owning schema as dirty through SchemaManager. The field always counts
 * as bound, and it is read-only except on new rows when the data source forbids changes or the
 * server generates its values.
 */
namespace C1.Data.SchemaObjects
{
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;
    using System.Drawing.Design;
    using C1.Util.Localization;

	public class DbTableField : TableField
	{
		#region Fields

		/// <summary>
		/// For each property that carries a DefaultValue attribute, the initial value here equals
		/// it, so a value left out of the XML because it matched the default comes back the same on
		/// load.
		/// </summary>
		private bool fieldDataSourceReadOnly = false;
		private string fieldDbFieldName = "";
		private bool fieldInsertIgnore;
		private bool fieldUpdateIgnore;
		private bool fieldUpdateLocate = true;
		/// <summary>
		/// IfChanged is both the initial value and the serialization default for UpdateSet.
		/// </summary>
		private FieldUpdateSetModeEnum fieldUpdateSet = FieldUpdateSetModeEnum.IfChanged;
		private bool fieldUpdateRefresh = true;

		#endregion
		
		#region Construction and Initialization

		public DbTableField(Table table) : base(table) {}
		public DbTableField() : base() {}

		#endregion
		
		#region Properties

		#region Sql

		#region Read-write

		[Editor(typeof(C1.Data.Designer.DBFieldNameEditor), typeof(UITypeEditor)), 
		LocalizedDescription("DbTableField.DbFieldName", "Gets or sets the name of the database field this field is based on."), 
		XmlAttribute, LocalizedCategory("Data")]
		public string DbFieldName
		{
			get{return fieldDbFieldName;}
			set {fieldDbFieldName = value; SchemaManager.NotifyDirty(this.OwnerSchema);}
		}

		[DefaultValue(false), 
		LocalizedDescription("DbTableField.DataSourceReadOnly", "Gets or sets the value indicating whether the field value in the database can be changed."), 
		XmlAttribute, LocalizedCategory("Data")]
		public bool DataSourceReadOnly
		{
			get{return fieldDataSourceReadOnly;}
			set 
			{
				fieldDataSourceReadOnly = value; 
				SchemaManager.NotifyDirty(this.OwnerSchema);
			}
		}
		#endregion

		#region Read only
		/// <summary>
		/// No column lookup is made, so a database field counts as bound even with an empty
		/// DbFieldName.
		/// </summary>
		public override bool Bound
		{
			get {return true;}
		}

		[Browsable(false)]
		public override bool EffectiveReadOnlyUnlessNew 
		{
			get
			{
				// Data-source read-only and server-side auto-increment (Server or ClientAndServer)
				// both make the field read-only for rows that are not new; any other AutoIncrement
				// value falls through to the base rule.
				if(DataSourceReadOnly || AutoIncrement == AutoIncrementEnum.Server || AutoIncrement == AutoIncrementEnum.ClientAndServer)
					return true;
				return base.EffectiveReadOnlyUnlessNew;
			}
		}
		#endregion

		#region Update

		[XmlAttribute, LocalizedCategory("Update"), 
		DefaultValue(false), 
		LocalizedDescription("DbTableField.InsertIgnore", "Gets or sets a value indicating whether the field value is sent to the database (to the server) for insert.")]
		public bool InsertIgnore
		{
			get
			{
				return this.fieldInsertIgnore;
			}
			set
			{
				fieldInsertIgnore = value;
				SchemaManager.NotifyDirty(this.OwnerSchema);
			}
		}

		[LocalizedCategory("Update"), XmlAttribute, 
		DefaultValue(false), 
		LocalizedDescription("DbTableField.UpdateIgnore", "Gets or sets a value indicating whether the field value is sent to the database (to the server) for update.")]
		public bool UpdateIgnore
		{
			get
			{
				return this.fieldUpdateIgnore;
			}
			set
			{
				this.fieldUpdateIgnore = value;
				SchemaManager.NotifyDirty(this.OwnerSchema);
			}
		}

		[LocalizedCategory("Update"), XmlAttribute, 
		DefaultValue(true), 
		LocalizedDescription("DbTableField.UpdateLocate", "Gets or sets a value indicating whether the field value is used to locate the database record that is going to be updated.")]
		public bool UpdateLocate
		{
			get {return fieldUpdateLocate;}
			// Like the other update flags, stores the value without validation and marks the
			// owning schema dirty, so any combination of flags is accepted.
			set {fieldUpdateLocate = value; SchemaManager.NotifyDirty(this.OwnerSchema);}
		}

		[LocalizedCategory("Update"), XmlAttribute, 
		DefaultValue(FieldUpdateSetModeEnum.IfChanged), 
		LocalizedDescription("DbTableField.UpdateSet", "Gets or sets a value indicating whether the field value is set in the database record.")]
		public FieldUpdateSetModeEnum UpdateSet
		{
			get {return fieldUpdateSet;}
			set {fieldUpdateSet = value; SchemaManager.NotifyDirty(this.OwnerSchema);}
		}

		[LocalizedDescription("DbTableField.UpdateRefresh", "Gets or sets a value indicating whether the field value is refreshed, retrieved from the database after updating the database record."), 
		LocalizedCategory("Update"), XmlAttribute, 
		DefaultValue(true)]
		public bool UpdateRefresh
		{
			get {return fieldUpdateRefresh;}
			set {fieldUpdateRefresh = value; SchemaManager.NotifyDirty(this.OwnerSchema);}
		}

		#endregion

		#endregion

		#endregion
	}
}
