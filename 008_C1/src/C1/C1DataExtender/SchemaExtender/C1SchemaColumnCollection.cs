/*
 * Column extender list belonging to one DataTableExtender. The CollectionBase hooks attach each
 * inserted column to the owning table through SetSchemaTable and detach it on removal or clear.
 * Replacing an item through the IList indexer is blocked, so contents change only by insert,
 * remove or clear. Lookup by name is a linear, case-insensitive scan.
 */
using System;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Data.Odbc;
using System.Data.OleDb;

using System.Data.Common;



namespace C1.C1DataExtender.SchemaExtender
{
	/// <summary>
	/// Represents a collection of columns in the DataTable Extender.
	/// </summary>
	public class C1SchemaColumnCollection : CollectionBase
	{
		/////////////////////////////////////////////////////////////////
		#region Fields

		readonly DataTableExtender _owner;

		#endregion Fields

		/////////////////////////////////////////////////////////////////
		#region Constructors

		internal C1SchemaColumnCollection(DataTableExtender owner)
		{
			// A null owner throws ArgumentNullException, so SchemaTable is never null.
			if (owner == null)
				throw new ArgumentNullException();
			_owner = owner;
		}

		#endregion Constructors

		/////////////////////////////////////////////////////////////////
		#region Public members

		/// <summary>
		/// Returns the <see cref="DataColumnExtender"/> at the specified index of the control.
		/// </summary>
		public DataColumnExtender this[int index]
		{
			get { return (DataColumnExtender)this.InnerList[index]; }
		}

		/// <summary>
		/// Returns the <see cref="DataColumnExtender"/> using the data column name of the control.
		/// </summary>
		public DataColumnExtender this[string columnName]
		{
			get
			{
				DataColumnExtender result = null;
				foreach (DataColumnExtender column in this)
				{
					// Case-insensitive comparison using the current culture. The first match wins,
					// and null is returned when no column matches.
					if (string.Compare(column.DataColumnName, columnName, true) == 0)
					{
						result = column;
						break;
					}
				}
				return result;
			}
		}

		public int Add(DataColumnExtender schemaColumn)
		{
			return List.Add(schemaColumn);
		}

		#endregion Public members

		/////////////////////////////////////////////////////////////////
		#region Internal members

		internal DataTableExtender SchemaTable
		{
			get { return _owner; }
		}

		#endregion Internal utilities

		/////////////////////////////////////////////////////////////////
		#region CollectionBase overrides

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			// Throws for every replacement through the indexer setter, which would otherwise swap
			// a column without running the attach and detach hooks.
			throw new InvalidOperationException();
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			if (!(value is DataColumnExtender))
				throw new ArgumentException();
		}

		protected override void OnInsertComplete(int index, object value)
		{
			// Attaching happens only after the insert completes, so a rejected insert never leaves
			// a column pointing at this table.
			base.OnInsertComplete(index, value);
			((DataColumnExtender)value).SetSchemaTable(SchemaTable);
		}

		protected override void OnRemove(int index, object value)
		{
			base.OnRemove(index, value);
			((DataColumnExtender)value).SetSchemaTable(null);
		}

		protected override void OnClear()
		{
			base.OnClear();
			// OnClear runs before the list is emptied, so every current column can still be
			// detached here.
			foreach (DataColumnExtender column in List)
				column.SetSchemaTable(null);
		}

		#endregion CollectionBase overrides
	}
}
