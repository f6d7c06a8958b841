/*
 * Named connection entry that stands for a connection string used elsewhere in the owning data
 * set. Its DbConnection is resolved lazily by scanning the data set's tables for one whose
 * DbConnection has exactly that ConnectionString. The result is cached until Invalidate runs,
 * which happens when the represented string or the owning collection changes. An empty name is
 * generated on first read while the entry is in a collection. The nested converter shows the entry
 * by that name.
 */
using System;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Data.Odbc;
using System.Data.OleDb;

using System.Data.Common;
using System.Globalization;

namespace C1.C1DataExtender.SchemaExtender
{
	[TypeConverter(typeof(DataSetConnectionExtenderConverter))]
	public class DataSetConnectionExtender : DataConnectionExtenderBase
	{
		////////////////////////////////////////////////////////////////
		#region Fields

		DbConnection _dataConnection;
		DataSetConnectionCollection _collection;
		/// <summary>
		/// Compared with DbConnection.ConnectionString when resolving, so it must match character
		/// for character.
		/// </summary>
		string _repDataSetConnection = "";
		string _name = "";

		#endregion Fields

		////////////////////////////////////////////////////////////////
		#region Constructors

		/// <summary>
		/// Initializes a new instance of a DataSetConnectionExtender object.
		/// </summary>
		public DataSetConnectionExtender()
		{
		}

		#endregion Constructors

		////////////////////////////////////////////////////////////////
		#region Public members

		[DefaultValue("")]
		[Editor(typeof(C1.C1DataExtender.Design.RepresentedDataSetConnectionEditor), typeof(UITypeEditor))]
		public string RepresentsDataSetConnection
		{
			get { return _repDataSetConnection; }
			set
			{
				string v = NullHelper.CanonString(value);
				if (_repDataSetConnection != v)
				{
					_repDataSetConnection = v;
					// Invalidates only on an actual change; an equal value keeps the cached
					// connection.
					Invalidate();
				}
			}
		}

		[DefaultValue("")]
		public string ConnectionName
		{
			get
			{
				// This getter has a side effect: the first read with an empty name stores a
				// generated one. A detached entry returns "".
				if (NullHelper.IsEmptyString(_name) && _collection != null) _name = _collection.GenerateConnectionName(this);
				return _name;
			}
			set
			{
				string v = NullHelper.CanonString(value);
				if (_name != v)
				{
					// "" skips the uniqueness check; a later read while attached will generate a
					// name.
					if (_collection != null && v != "" && !_collection.IsConnectionNameUnique(v, this))
						throw new ArgumentException("The specified connection name is not unique.");
					_name = v;
				}
			}
		}

		public override string ToString()
		{
			return ConnectionName;
		}

		#endregion Public members

		////////////////////////////////////////////////////////////////
		#region Internal members

		protected internal override DbConnection DbConnection
		{
			get
			{
				// Each read resolves through InitDbConnection. It may return null when no table
				// uses the represented string or the entry is detached.
				InitDbConnection();
				return _dataConnection;
			}
		}

		internal DataSetExtender SchemaExtender
		{
			// Null while detached, which makes InitDbConnection leave the connection unresolved.
			get { return (_collection != null) ? _collection.SchemaExtender : null; }
		}

		internal DataSetConnectionCollection Collection
		{
			get { return _collection; }
			set
			{
				if (_collection != value)
				{
					_collection = value;
					// The lookup scope comes from the collection's SchemaExtender, so a change of
					// collection drops the cached connection.
					Invalidate();
				}
			}
		}

		#endregion Internal members

		////////////////////////////////////////////////////////////////
		#region Protected members

		protected override void Invalidate()
		{
			base.Invalidate();
			// Runs the base invalidation, then drops the cache so the next DbConnection read
			// searches again.
			_dataConnection = null;
		}

		#endregion Protected members

		////////////////////////////////////////////////////////////////
		#region Private utilities

		void InitDbConnection()
		{
			// Only a non-null result short-circuits; after a failed search the scan repeats on
			// every access.
			if (_dataConnection != null) return;
			if (SchemaExtender == null || NullHelper.IsEmptyString(RepresentsDataSetConnection))
			{
				_dataConnection = null;
				return;
			}
			// The first table whose connection string matches exactly (case-sensitive, invariant
			// culture) supplies the shared DbConnection.
			foreach (DataTableExtender table in SchemaExtender.Tables)
			{
				DbConnection dbConnection = table.ConnectionInfo.DbConnection;
				if (dbConnection != null && string.Compare(dbConnection.ConnectionString, _repDataSetConnection, false, CultureInfo.InvariantCulture) == 0)
				{
					_dataConnection = dbConnection;
					break;
				}
			}
		}

		#endregion Private utilities

		////////////////////////////////////////////////////////////////
		#region DataSetConnectionExtenderConverter

		public class DataSetConnectionExtenderConverter : ReferenceConverter
		{
			public DataSetConnectionExtenderConverter(Type type)
				: base(type)
			{
			}

			public DataSetConnectionExtenderConverter()
				: base(typeof(DataSetConnectionExtender))
			{
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				// String conversion uses ToString, which reads ConnectionName and may generate a
				// name. Every other conversion falls back to ReferenceConverter.
				if (value is DataSetConnectionExtender && destinationType == typeof(string))
					return (value as DataSetConnectionExtender).ToString();
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}

		#endregion DataSetConnectionExtenderConverter
	}
}
