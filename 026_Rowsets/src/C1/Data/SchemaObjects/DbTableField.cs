using System.ComponentModel;
using C1.Util.Localization;
using System.Xml;
using System.Xml.Serialization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// 	<para>Used to declare view fields in DbSchema.</para>
	/// </summary>
	public class DbTableField : TableField
	{
		/// <summary>
		/// Default false: a field reports read-only only when configured so, and
		/// EffectiveReadOnlyUnlessNew reads this flag.
		/// </summary>
		private bool m_dataSourceReadOnly = false;
		private bool m_insertIgnore = false;
		private bool m_updateIgnore = false;

		/// <summary>
		/// Kept as a plain string, so an empty name stays empty; nothing here checks it against the
		/// database.
		/// </summary>
		private string m_dbFieldName = "";
		/// <summary>
		/// Defaults match the DefaultValue attributes below, so XML serialization leaves out
		/// attributes that still hold their default.
		/// </summary>
		private bool m_updateLocate = true;
		private FieldUpdateSetModeEnum m_updateSet = FieldUpdateSetModeEnum.IfChanged;
		private bool m_updateRefresh = true;


		/// <summary>
		/// 	<para>Initializes a new instance of the DbTableField class.</para>
		/// </summary>
		/// <param name="table">
		/// 	<para>Table to which the table field will be added.</para>
		/// </param>
		public DbTableField(Table table)
			: base(table)
		{
		}

		/// <summary>
		/// 	<para>Initializes a new instance of the DbTableField class.</para>
		/// </summary>
		public DbTableField()
			: base()
		{
		}

		/// <summary>
		/// 	<para>Gets a value indicating whether the field is based on a field in the data source.</para>
		/// </summary>
		public override bool Bound
		{
			get
			{
				// A DbTableField always maps to a database column, unlike composite and view
				// fields, whose Bound depends on a resolved reference.
				return true;
			}
		}

		/// <summary>
		/// 	<para>Gets or sets the name of the database field this field is based on.</para>
		/// </summary>
		[
		LocalizedCategory("Data"),
		LocalizedDescription("DbTableField.DbFieldName", "Gets or sets the name of the database field this field is based on."),
		XmlAttribute()
		]
		public string DbFieldName
		{
			get
			{
				return m_dbFieldName;
			}
			set
			{
				m_dbFieldName = value;
				// Every setter below notifies the schema manager after storing the value, so the
				// owning schema is marked dirty even when the value is unchanged.
				SchemaManager.NotifyDirty(this.OwnerSchema);
			}
		}

		/// <summary>
		/// 	<para>Gets or sets the value indicating whether the field value in the database can be changed.</para>
		/// </summary>
		[
		LocalizedCategory("Data"),
		LocalizedDescription("DbTableField.DataSourceReadOnly", "Gets or sets the value indicating whether the field value in the database can be changed."),
		DefaultValue(false), 
		XmlAttribute()
		]
		public bool DataSourceReadOnly
		{
			get
			{
				return m_dataSourceReadOnly;
			}
			set
			{
				m_dataSourceReadOnly = value;
				SchemaManager.NotifyDirty(this.OwnerSchema);
			}
		}

		/// <summary>
		/// 	<para>Gets a value indicating whether the field value can be changed only when the row is new.</para>
		/// </summary>
		[Browsable(false)]
		public override bool EffectiveReadOnlyUnlessNew
		{
			get
			{
				// A value the database assigns itself (server or client-and-server auto-increment)
				// or marks read-only cannot be set on a new row either, so this returns true
				// before the base rule is consulted.
				if (DataSourceReadOnly || 
					AutoIncrement == AutoIncrementEnum.Server ||
					AutoIncrement == AutoIncrementEnum.ClientAndServer)
				{
					return true;
				}
				return base.EffectiveReadOnlyUnlessNew;
			}
		}

		/// <summary>
		/// 	<para>Gets or sets a value indicating whether the field value is sent to the database (to the server) for insert.</para>
		/// </summary>
		[
		LocalizedCategory("Update"), 
		LocalizedDescription("DbTableField.InsertIgnore", "Gets or sets a value indicating whether the field value is sent to the database (to the server) for insert."),
		DefaultValue(false), 
		XmlAttribute()
		]
		public bool InsertIgnore
		{
			get
			{
				return m_insertIgnore;
			}
			set
			{
				m_insertIgnore = value;
				SchemaManager.NotifyDirty(this.OwnerSchema);
			}
		}

		/// <summary>
		/// 	<para>Gets or sets a value indicating whether the field value is sent to the database (to the server) for update.</para>
		/// </summary>
		[
		LocalizedCategory("Update"), 
		LocalizedDescription("DbTableField.UpdateIgnore", "Gets or sets a value indicating whether the field value is sent to the database (to the server) for update."),
		DefaultValue(false), 
		XmlAttribute()
		]
		public bool UpdateIgnore
		{
			get
			{
				return m_updateIgnore;
			}
			set
			{
				m_updateIgnore = value;
				SchemaManager.NotifyDirty(this.OwnerSchema);
			}
		}

		/// <summary>
		/// 	<para>Gets or sets a value indicating whether the field value is used to locate the database record that is going to be updated.</para>
		/// </summary>
		[
		LocalizedCategory("Update"), 
		LocalizedDescription("DbTableField.UpdateLocate", "Gets or sets a value indicating whether the field value is used to locate the database record that is going to be updated."),
		DefaultValue(true), 
		XmlAttribute()
		]
		public bool UpdateLocate
		{
			get
			{
				return m_updateLocate;
			}
			set
			{
				m_updateLocate = value;
				SchemaManager.NotifyDirty(this.OwnerSchema);
			}
		}

		/// <summary>
		/// 	<para>Gets or sets a value indicating whether the field value is set in the database record.</para>
		/// </summary>
		[
		LocalizedCategory("Update"), 
		LocalizedDescription("DbTableField.UpdateSet", "Gets or sets a value indicating whether the field value is set in the database record."),
		DefaultValue(FieldUpdateSetModeEnum.IfChanged), 
		XmlAttribute()
		]
		public FieldUpdateSetModeEnum UpdateSet
		{
			get
			{
				return m_updateSet;
			}
			set
			{
				m_updateSet = value;
				SchemaManager.NotifyDirty(this.OwnerSchema);
			}
		}

		/// <summary>
		/// 	<para>Gets or sets a value indicating whether the field value is refreshed, retrieved from the database after updating the database record.</para>
		/// </summary>
		[
		LocalizedCategory("Update"), 
		LocalizedDescription("DbTableField.UpdateRefresh", "Gets or sets a value indicating whether the field value is refreshed, retrieved from the database after updating the database record."),
		DefaultValue(true), 
		XmlAttribute()
		]
		public bool UpdateRefresh
		{
			get
			{
				return m_updateRefresh;
			}
			set
			{
				m_updateRefresh = value;
				SchemaManager.NotifyDirty(this.OwnerSchema);
			}
		}
	}
}
