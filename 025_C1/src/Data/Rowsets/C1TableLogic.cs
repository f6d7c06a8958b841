using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.Common;
using C1.Util;
using C1.Util.Localization;
using System.Drawing.Design;
using C1.Data.SchemaObjects;


namespace C1.Data
{
	/// <summary>
	/// Encapsulates business logic coded as event handlers and/or overrides (for functions) 
	/// and linked to a particular C1DataTable (a rowset that corresponds to a table).
	/// </summary>
	[ToolboxBitmap(typeof(C1TableLogic)), 
	 Designer("C1.Data.Design.C1TableLogizentaToer, C1.Data.Design"),
	]
	public class C1TableLogic : BaseLogic
	{
		#region fields

		private System.Data.IDbDataAdapter dataAdapter = null;
        private string table = "";

        #endregion

        #region overrides

        /// <summary>
        /// The name is the localized specifier followed by the table name, so an empty Table gives
        /// the specifier alone.
        /// </summary>
        protected internal override string StandardName()
        {
            return ErrorMessages.DebugStudio_TableLogicNameSpecifier + Table;
        }

        #endregion

        #region public links


		/// <summary>
		/// Returns or sets the name of the table represented by this component.
		/// </summary>
		[C1Description("C1TableLogic.Table", "Returns or sets the name of the table represented by this component.")]
		[ Editor("C1.Data.Design.EntityNameEditor, C1.Data.Design", typeof(UITypeEditor))]
		[C1Category("Schema")]
		public string Table
		{
			get { return this.table; }
			set { this.table = value; }
		}


		/// <summary>
		/// Returns or sets the IDBDataAdapter component used to fill and update the table.
		/// </summary>
		[
		 DefaultValue(null),
		 C1Description("C1TableLogic.DataAdapter", "Returns or sets the IDBDataAdapter component used to fill and update the table with DataMode = SqlBased."),
		 C1Category("Data")
		]
		public System.Data.IDbDataAdapter DataAdapter
		{
			get
			{
				return dataAdapter; 
			}
			// Only DbDataAdapter subclasses are accepted; null is allowed and clears the adapter
			// without checks.
			set
			{
                if (value != null)
                {
                    if (!typeof(DbDataAdapter).IsAssignableFrom(value.GetType()))
                    {
                        throw new C1DataException(ErrorMessages.Log_DataAdapterNotUsable);
                    }

                    // The data-mode check runs only at design time and only when the table is
                    // found in the schema.
                    if (this.DesignMode)
                    {
                        DbTable et = this.SchemaTable;
                        if (et != null && et.DataMode != DataModeEnum.SqlBased)
                        {
                            throw new C1DataException(ErrorMessages.Log_DataAdapterForSqlBasedEntityOnly);
                        }
                    }
                }

				dataAdapter = value;
			}
		}

        /// <summary>
        /// Returns null when no schema is available, the schema has no content, or the named table
        /// is not a DbTable.
        /// </summary>
        internal C1.Data.SchemaObjects.DbTable SchemaTable
        {
            get
            {
                C1SchemaDef s = Schema;
				if (s == null)
				{
					return null;
				}
                C1.Data.SchemaObjects.Schema sch = s.Schema;
                if (sch == null)
                {
                    return null;
                }
                return sch.Tables[table] as C1.Data.SchemaObjects.DbTable;
            }
        }
		#endregion
	}
}
