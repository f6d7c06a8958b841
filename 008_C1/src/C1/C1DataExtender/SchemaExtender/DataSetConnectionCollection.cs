/*
 * Named connections of a DataSetExtender with lookup, uniqueness checks and automatic
 * "ConnectionN" naming. Name lookup is case-sensitive, while the uniqueness check is
 * case-insensitive. Naming is lazy: reading another connection's ConnectionName during a
 * uniqueness check can start that connection's own generation. The _generating list breaks that
 * recursion. Removing a connection clears every table's BaseConnection reference to it.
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
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Data.Odbc;
using System.Data.OleDb;

using System.Data.Common;
using System.Globalization;


namespace C1.C1DataExtender.SchemaExtender
{
	public class DataSetConnectionCollection : CollectionBase
	{
		////////////////////////////////////////////////////////////////
		#region Fields

		const string _UniqueNamePrefix = "Connection";

		/// <summary>
		/// A null owner is rejected in the constructor, so SchemaExtender is never null.
		/// </summary>
		readonly DataSetExtender _owner;

		// Connections whose names are being generated right now; skipped while checking names.
		readonly List<DataSetConnectionExtender> _generating = new List<DataSetConnectionExtender>();

		#endregion Fields

		////////////////////////////////////////////////////////////////
		#region Constructors

		internal DataSetConnectionCollection(DataSetExtender owner)
		{
			if (owner == null)
				throw new ArgumentNullException();
			_owner = owner;
		}

		#endregion Constructors

		////////////////////////////////////////////////////////////////
		#region Public members

		public DataSetConnectionExtender this[int index]
		{
			get { return (DataSetConnectionExtender)InnerList[index]; }
		}

		public DataSetConnectionExtender this[string connectionName]
		{
			get
			{
				// Delegates to the name-based IndexOf; the first exact match wins and null is
				// returned when there is none.
				int index = IndexOf(connectionName);
				return (index >= 0) ? this[index] : null;
			}
		}

		public int Add(DataSetConnectionExtender connection)
		{
			return List.Add(connection);
		}

		public void Remove(DataSetConnectionExtender connection)
		{
			int index = IndexOf(connection);
			if (index >= 0)
				RemoveAt(index);
		}

		public int IndexOf(DataSetConnectionExtender connection)
		{
			// Compares with ==, not by name, and returns -1 when the connection is absent.
			for (int i = 0; i < Count; i++)
				if (this[i] == connection)
					return i;
			return -1;
		}

		public int IndexOf(string connectionName)
		{
			for (int i = 0; i < Count; i++)
				if (string.Compare(this[i].ConnectionName, connectionName, false, CultureInfo.InvariantCulture) == 0)
					return i;
			return -1;
		}

		public int IndexOfConnectionString(string dbConnectionString)
		{
			for (int i = 0; i < Count; i++)
				if (string.Compare(this[i].RepresentsDataSetConnection, dbConnectionString, false, CultureInfo.InvariantCulture) == 0)
					return i;
			return -1;
		}

		#endregion Public members

		////////////////////////////////////////////////////////////////
		#region Internal members

		internal DataSetExtender SchemaExtender
		{
			get { return _owner; }
		}

		internal bool IsConnectionNameUnique(string name, DataSetConnectionExtender rule)
		{
			// An empty name or a null rule is reported as not unique.
			if (NullHelper.IsEmptyString(name) || rule == null)
				return false;
			foreach (DataSetConnectionExtender other in this)
				if (other != rule && !_generating.Contains(other) && string.Compare(name, other.ConnectionName, true, CultureInfo.InvariantCulture) == 0)
					return false;
			return true;
		}

		internal string GenerateConnectionName(DataSetConnectionExtender rule)
		{
			if (rule == null)
				throw new ArgumentNullException();
			// Registering rule before the loop stops nested generation, started through other
			// connections' getters, from reading rule.ConnectionName again.
			_generating.Add(rule);
			try
			{
				// Unbounded loop. It ends because only finitely many names are in use; with
				// Connection1 taken by another connection, the second pass returns "Connection2".
				for (int i = 1; ; i++)
				{
					string name = _UniqueNamePrefix + i;
					if (IsConnectionNameUnique(name, rule))
						return name;
				}
			}
			finally
			{
				// The finally block removes rule even when an exception escapes, so a failed
				// generation does not leave it excluded from later checks.
				_generating.Remove(rule);
			}
		}

		#endregion Internal utilities

		////////////////////////////////////////////////////////////////
		#region Collection operations

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			if (!(value is DataSetConnectionExtender))
				throw new ArgumentException();
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			DataSetConnectionExtender rule = (DataSetConnectionExtender)value;
			// Attaches after the insert completes; setting Collection also drops the connection's
			// cached DbConnection.
			rule.Collection = this;
		}

		protected override void OnRemove(int index, object value)
		{
			base.OnRemove(index, value);
			DataSetConnectionExtender connection = (DataSetConnectionExtender)value;
			// Any table whose BaseConnection is the departing connection has that reference
			// cleared before the connection is detached.
			foreach (DataTableExtender table in SchemaExtender.Tables)
				if (table.ConnectionInfo.BaseConnection == connection)
					table.ConnectionInfo.BaseConnection = null;
			connection.Collection = null;
		}

		protected override void OnClear()
		{
			base.OnClear();
			// Detaches every connection before the list is emptied. Unlike OnRemove, it leaves
			// tables' BaseConnection references as they are.
			foreach (DataSetConnectionExtender connection in this)
				connection.Collection = null;
		}

		#endregion Collection operations
	}
}
