/*
 * Per-table extension settings that link to a DataTable by name through the owning
 * DataSetExtender. The constructor creates the owned parts: columns, row display, constraint
 * expression and connection info. The table name is mirrored into the connection info. SyncColumns
 * rebuilds the column list to follow the DataTable's column order and then invalidates the
 * connection info cache. Locale comes from the linked DataTable, or from the current culture when
 * no table is found.
 */
using System;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Data.Odbc;
using System.Data.OleDb;

using System.Data.Common;
using System.Globalization;

namespace C1.C1DataExtender.SchemaExtender
{
	[ToolboxItem(false)]
	public class DataTableExtender : System.ComponentModel.MarshalByValueComponent, ITableOwner
	{
		#region Private fields

		/// <summary>
		/// Set only through SetDataSchema. While it is null, DataTable returns null, and Locale and
		/// SyncColumns fall back accordingly.
		/// </summary>
		DataSetExtender _owner = null;
		string _dataTableName = "";
		readonly C1SchemaColumnCollection _columns;
		bool _allowNew = true;
		bool _allowDelete = true;
		bool _allowEdit = true;
		readonly SchemaRowDisplay _rowDisplay;
		readonly ConstraintExpression _constraintExpression;
		readonly DataTableConnectionExtender _connectionInfo;
		string _autoIncrementSequenceName = "";
		bool _autoFetchParentsForOrphans = true;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of a DataTableExtender object.
		/// </summary>
		public DataTableExtender()
		{
			_columns = new C1SchemaColumnCollection(this);
			_rowDisplay = new SchemaRowDisplay(this);
			_constraintExpression = new ConstraintExpression(new RowExpressionEvaluator2());
			// Connection info is created in the constructor, so the DataTableName setter can
			// always forward the name to it.
			_connectionInfo = new DataTableConnectionExtender(this);
		}

		#endregion Constructors

		#region Public members

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataSetExtender DataSchema
		{
			get { return _owner; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string DataTableName
		{
			get { return _dataTableName; }
			set
			{
				_dataTableName = NullHelper.CanonString(value);
				// Keeps ConnectionInfo's table name equal to this one on every assignment.
				this.ConnectionInfo.DataTableName = _dataTableName;
			}
		}

		[Browsable(false)]
		public DataTable DataTable
		{
			get
			{
				// Resolves by name on each read. DataTableCollection's string indexer returns null
				// when no table has that name.
				return (DataSchema != null && DataSchema.DataSet != null)
					? DataSchema.DataSet.Tables[DataTableName]
					: null;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1SchemaColumnCollection Columns
		{
			get { return _columns; }
		}

		/// <summary>
		/// Indicates whether new records can be added.
		/// </summary>
		[DefaultValue(true)]
		public bool AllowNew
		{
			get { return _allowNew; }
			set { _allowNew = value; }
		}

		/// <summary>
		/// Indicates whether the table records can be deleted.
		/// </summary>
		[DefaultValue(true)]
		public bool AllowDelete
		{
			get { return _allowDelete; }
			set { _allowDelete = value; }
		}

		/// <summary>
		/// Indicates whether editing table records is allowed.
		/// </summary>
		[DefaultValue(true)]
		public bool AllowEdit
		{
			get { return _allowEdit; }
			set { _allowEdit = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public ConstraintExpression ConstraintExpression
		{
			get { return _constraintExpression; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		public SchemaRowDisplay RowDisplay
		{
			get { return _rowDisplay; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public DataTableConnectionExtender ConnectionInfo
		{
			get { return _connectionInfo; }
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string AutoIncrementSequenceName
		{
			get { return _autoIncrementSequenceName; }
			set { _autoIncrementSequenceName = NullHelper.CanonString(value); }
		}

		/// <summary>
		/// Set this value to True to automatically select all parents of orphan child entities.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool AutoFetchParentsForOrphans
		{
			get { return _autoFetchParentsForOrphans; }
			set { _autoFetchParentsForOrphans = value; }
		}

		///////////////////////////////////////////////////////////// 
		#region Standard members

		/// <summary>
		/// Returns a string with the name of the current schema table.
		/// </summary>
		public override string ToString()
		{
			return DataTableName;
		}

		#endregion Standard members

		#endregion Public members

		#region Internal

		internal void SetDataSchema(DataSetExtender owner)
		{
			_owner = owner;
		}

		#endregion Internal

		#region ITableOwner

		CultureInfo ITableOwner.Culture
		{
			get { return this.Locale; }
		}

		internal CultureInfo Locale
		{
			get
			{
				DataTable dataTable = this.DataTable;
				// Falls back to CultureInfo.CurrentCulture when the DataTable cannot be resolved.
				return (dataTable != null) ? dataTable.Locale : CultureInfo.CurrentCulture;
			}
		}

		#endregion ITableOwner

		#region Utilities

		internal void SyncColumns()
		{
			DataTable dataTable = DataTable;
			if (dataTable == null)
				return;
			// One slot per DataTable column ordinal. Slots left null are filled with new extenders
			// below.
			DataColumnExtender[] columns = new DataColumnExtender[dataTable.Columns.Count];
			int index;
			foreach (DataColumnExtender column in Columns)
			{
				// Extenders whose name is not among the table's columns get -1 and are dropped.
				// When two extenders map to the same column, the later one takes the slot.
				index = dataTable.Columns.IndexOf(column.DataColumnName);
				if (index != -1)
					columns[index] = column;
			}
			// Clearing detaches every old extender; the ones kept are re-attached by Add below.
			// Example: table columns [Id, Name, Price] and extenders [Name, Old] give [new Id,
			// Name, new Price], and Old is dropped.
			this.Columns.Clear();
			for (index = 0; index < columns.Length; index++)
			{
				DataColumnExtender column = columns[index];
				if (column == null)
				{
					// A fresh extender named after the DataTable column fills each gap.
					column = new DataColumnExtender();
					column.DataColumnName = dataTable.Columns[index].ColumnName;
				}
				this.Columns.Add(column);
			}
			// The column set or order may have changed, so cached connection data is cleared.
			this.ConnectionInfo.InvalidateCache();
		}

		#endregion Utilities
	}
}
