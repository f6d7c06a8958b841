/*
 * Global style whose inherit flags are fixed at InheritNone. The override returns that constant
 * and its setter discards every value.
 */
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.Common;

namespace C1.C1DataExtender.SchemaExtender
{
	public class DataSchemaGlobalColumnStyle : GlobalColumnStyleBase
	{
		public DataSchemaGlobalColumnStyle()
		{
			// base.InheritImpl calls the base implementation directly, bypassing this class's
			// override whose setter ignores writes.
			base.InheritImpl = ColumnStylePropertyFlags.InheritNone;
		}

		protected override ColumnStylePropertyFlags InheritImpl
		{
			get { return ColumnStylePropertyFlags.InheritNone; }
			set { }
		}
	}
}
