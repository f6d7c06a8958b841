/*
 * Concrete ColumnStyle tied to a single DataColumnExtender. Its internal constructor requires that
 * owner and records it both in its own field and in the inherited Owner property.
 */
using System;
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
	public class DataSchemaColumnStyle : ColumnStyle
	{
		/////////////////////////////////////////////////////////////////
		#region Fields

		readonly DataColumnExtender _owner;

		#endregion Fields

		/////////////////////////////////////////////////////////////////
		#region Constructors

		/// <summary>
		/// Initializes a new instance of a DataSchemaColumnStyle object.
		/// </summary>
		internal DataSchemaColumnStyle(DataColumnExtender owner)
		{
			// A null owner throws ArgumentNullException, so the style always has an owner.
			if (owner == null)
				throw new ArgumentNullException();
			_owner = owner;
			this.Owner = owner;
		}

		#endregion Constructors
	}
}
