using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Data;

namespace C1.Data {
	/// <summary>
	/// By using the <see cref="C1TableLogic"/> component, you can create
	/// an object that represents a database table with sorting, filtering, bookmarks,
	/// and updating capabilities. 
	/// </summary>
	[ToolboxBitmap(typeof(C1TableLogic), "C1TableLogic.png"), Designer("C1.Data.Design.C1TableLogizentaToer, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b")]
	public class C1TableLogic : BaseLogic {
		/// <summary>
		/// Creates and initializes a new instance of the <see cref="C1TableLogic"/> component.
		/// </summary>
		public C1TableLogic()
		{
		}

		internal protected override string StandardName()
		{
			// The name is the table prefix followed by the table name, so it changes whenever
			// Table changes; with an empty table name only the prefix remains.
			return Messages.TablePrefix+_table;
		}

		/// <summary>
		/// Returns or sets the name of the table represented by this component.
		/// </summary>
		[C1.Util.Localization.LocalizedCategory("Schema"), C1.Util.Localization.LocalizedDescription("C1TableLogic.Table", "Returns or sets the name of the table represented by this component."), Editor("C1.Data.Design.EntityNameEditor, C1.Data.Design.2", typeof(System.Drawing.Design.UITypeEditor))]
		public string Table 
		{
			get
			{
				return _table;
			}
			set
			{
				_table = value;
			}
		}		
		string _table="";

        /// <summary>
        /// Returns or sets the IDBDataAdapter component used to fill and update the table with DataMode = SqlBased.
        /// </summary>
        [C1.Util.Localization.LocalizedCategory("Data"), DefaultValue(null), C1.Util.Localization.LocalizedDescription("C1TableLogic.DataAdapter", "Returns or sets the IDBDataAdapter component used to fill and update the table with DataMode = SqlBased.")]
        public System.Data.IDbDataAdapter DataAdapter
        {
            get
            {
                return _dataAdapter;
            }
            set
            {
                // A null value skips every check, so the adapter can always be cleared.
                if (value != null)
                {
                    // Any IDbDataAdapter that does not derive from DbDataAdapter is rejected
                    // before it is stored.
                    if (!typeof(System.Data.Common.DbDataAdapter).IsAssignableFrom(value.GetType()))
                        throw new C1DataException(Messages.DataAdapterBaseTypeError);
                    
					// The data mode check runs only at design time; at run time any DbDataAdapter
					// is accepted whatever the table's mode.
					if (DesignMode)
                    {
                        C1.Data.SchemaObjects.DbTable t = SchemaTable;
                         
						// When the table is not found in the schema, the adapter is accepted
						// without a mode check.
						if (t != null && t.DataMode != C1.Data.SchemaObjects.DataModeEnum.SqlBased)
                            throw new C1DataException(Messages.DataAdapterModeError);
                    }                        
                }
                _dataAdapter = value;
            }
        }

		System.Data.IDbDataAdapter _dataAdapter;

		/// <summary>
		/// Returns null when there is no schema, no inner schema, or no table of this name, and
		/// when the entry found is not a DbTable.
		/// </summary>
		internal C1.Data.SchemaObjects.DbTable SchemaTable {
			get
			{
				var s = Schema;
				if (s == null)
				{
					return null;
				} 

				var sc = s.Schema;
				if (sc == null)
				{
					return null;
				} 

				return sc.Tables[_table] as C1.Data.SchemaObjects.DbTable;
			}
		}
	}
}
