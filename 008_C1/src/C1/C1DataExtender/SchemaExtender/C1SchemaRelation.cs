/*
 * Declares an empty public class that holds no state and has no behaviour of its own.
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
	public class C1SchemaRelation
	{
	}
}
