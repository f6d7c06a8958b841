using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;

using C1.Data.SchemaObjects;
using C1.Util.Localization;

namespace C1.Data
{
	/// <summary>
	/// Defines the layout of a single table within a data source.
	/// </summary>
	/// <remarks>
	/// <para>A schema definition typically contains several <see cref="C1TableLogic"/> components.
	/// The schema definition is represented at run-time by a <see cref="C1DataSet"/> that contains <see cref="C1DataTable"/>'s.</para>
	/// <para>This component does not actually fetch or store any data <i>per se</i>. Instead it specifies how to do that.</para>
	/// </remarks>
	[Designer("C1.Data.Design.C1TableLogizentaToer, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b"), ToolboxBitmap(typeof(C1TableLogic), "C1TableLogic.png")]
	public class C1TableLogic : BaseLogic
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1TableLogic"/> class.
		/// </summary>
		public C1TableLogic() { }

		/// <summary>
		/// Returns or sets the name of the table represented by this component.
		/// </summary>
		[LocalizedDescription("C1TableLogic.Table", "Returns or sets the name of the table represented by this component.")]
		[LocalizedCategory("Schema")]
		[Editor("C1.Data.Design.EntityNameEditor, C1.Data.Design.2", typeof(System.Drawing.Design.UITypeEditor))]
		public string Table
		{
			get { return _tableName; }
			set { _tableName = value; }
		}

		/// <summary>
		/// Returns or sets the IDBDataAdapter component used to fill and update the table with
		/// DataMode = SqlBased.
		/// </summary>
		[LocalizedDescription("C1TableLogic.DataAdapter", "Returns or sets the IDBDataAdapter component used to fill and update the table with DataMode = SqlBased."), DefaultValue(null)]
		[LocalizedCategory("Data")]
		public IDbDataAdapter DataAdapter
		{
			get { return _dataAdapter; }
			set
			{
				if (value != null)
				{
					// Only adapters that derive from DbDataAdapter are accepted, so a bare
					// IDbDataAdapter implementation throws here and the previous adapter stays
					// assigned.
					if (!typeof(DbDataAdapter).IsAssignableFrom(value.GetType()))
						throw new C1DataException(ResourceStrings.DataAdapterTypeMessage);
					// The data-mode check runs only at design time, so at run time an adapter can
					// be assigned to a table whose schema mode is not SqlBased.
					if (base.DesignMode)
					{
						C1.Data.SchemaObjects.DbTable schTab = this.SchemaTable;
						// A table that cannot be found in the schema gives null and skips the
						// check; a null value skips every check and simply clears the adapter.
						if (schTab != null && schTab.DataMode != C1.Data.SchemaObjects.DataModeEnum.SqlBased)
							throw new C1DataException(ResourceStrings.DataAdapterRequiresSqlBasedMessage);
					}
				}

				_dataAdapter = value;
			}
		}

		internal C1.Data.SchemaObjects.DbTable SchemaTable
		{
			get
			{
				C1SchemaDef schDef = this.Schema;
				if (schDef == null) return null;
				C1.Data.SchemaObjects.Schema schema = schDef.Schema;
				if (schema == null) return null;
				// The lookup goes by the current table name, so renaming Table changes which
				// schema table is found; a name not present, or an entry that is not a DbTable,
				// gives null.
				return schema.Tables[_tableName] as C1.Data.SchemaObjects.DbTable;
			}
		}

		protected internal override string StandardName()
		{
			// With the default empty table name this returns the prefix alone.
			return ResourceStrings.TablePrefix + _tableName;
		}

		private string _tableName = "";
		private IDbDataAdapter _dataAdapter;
	}
}
