/*
 * Presents the rows of a DataTable through IDataReader as a single, forward-only result set. Read
 * advances a row index and caches the current DataRow, which the indexers and every typed getter
 * read from, while column metadata comes from the table's Columns collection. Typed getters
 * convert with Convert and the current culture rather than requiring an exact type. Close disposes
 * the table and drops the reference, which is also what IsClosed reports.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;

namespace C1.Data
{
	/// <summary>
	/// UnboundDataReader implements a forward only data reader on top of a <see cref="System.Data.DataTable"/>
	/// </summary>
	public class UnboundDataReader : MarshalByRefObject, IDataReader
	{
		private DataTable dataTable;
		/// <summary>
		/// -1 means before the first row; Read must succeed before any value accessor is used,
		/// since dataRow stays null until then.
		/// </summary>
		private int rowIndex = -1;
		private DataRow dataRow;

		public UnboundDataReader(DataTable dataTable)
		{
			this.dataTable = dataTable;
		}

		/// <summary>
		/// With this constructor the table must be assigned through DataTable before Read or any
		/// metadata member is used.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public UnboundDataReader()
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Dispose()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool NextResult()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataTable GetSchemaTable()
		{
			throw new NotSupportedException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Close()
		{
			// Disposes the table itself and clears the reference, after which IsClosed reports
			// true.
			dataTable.Dispose();
			dataTable = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Read()
		{
			// The first check stops rowIndex from growing past the end, so repeated calls keep
			// returning false. E.g. with two rows: -1 to 0 true, 0 to 1 true, 1 to 2 false, and it
			// stays at 2.
			if (rowIndex >= dataTable.Rows.Count)
				return false;
			rowIndex++;
			if (rowIndex >= dataTable.Rows.Count)
				return false;
			dataRow = dataTable.Rows[rowIndex];
			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Depth
		{
			get
			{
				return 0;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsClosed
		{
			get
			{
				return dataTable == null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int RecordsAffected
		{
			get
			{
				// -1 is the IDataReader value for a reader that ran no insert, update or delete.
				return -1;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int FieldCount
		{
			get
			{
				return dataTable.Columns.Count;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object this[string name]
		{
			get 
			{
				return dataRow[name];
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object this[int i]
		{
			get 
			{
				return dataRow[i];
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetBoolean(int i)
		{
			// The typed getters convert instead of casting, so a string "42" read by GetInt32
			// yields 42; check IsDBNull first, since converting DBNull to a number, bool, char or
			// date throws.
			return Convert.ToBoolean(this[i], CultureInfo.CurrentCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte GetByte(int i)
		{
			return Convert.ToByte(this[i], CultureInfo.CurrentCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
		{
			throw new NotSupportedException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public char GetChar(int i)
		{
			return Convert.ToChar(this[i], CultureInfo.CurrentCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
		{
			throw new NotSupportedException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IDataReader GetData(int i)
		{
			throw new NotSupportedException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetDataTypeName(int i)
		{
			// Returns the full CLR type name of the column, not a database type name.
			return dataTable.Columns[i].DataType.FullName;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DateTime GetDateTime(int i)
		{
			return Convert.ToDateTime(this[i], CultureInfo.CurrentCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public decimal GetDecimal(int i)
		{
			return Convert.ToDecimal(this[i], CultureInfo.CurrentCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double GetDouble(int i)
		{
			return Convert.ToDouble(this[i], CultureInfo.CurrentCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Type GetFieldType(int i)
		{
			return dataTable.Columns[i].DataType;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public float GetFloat(int i)
		{
			return Convert.ToSingle(this[i], CultureInfo.CurrentCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Guid GetGuid(int i)
		{
			// The value is formatted as text and parsed, so both Guid values and their string
			// forms are accepted.
			return new Guid(Convert.ToString(this[i], CultureInfo.CurrentCulture));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short GetInt16(int i)
		{
			return Convert.ToInt16(this[i], CultureInfo.CurrentCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetInt32(int i)
		{
			return Convert.ToInt32(this[i], CultureInfo.CurrentCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long GetInt64(int i)
		{
			return Convert.ToInt64(this[i], CultureInfo.CurrentCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetName(int i)
		{
			return dataTable.Columns[i].ColumnName;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetOrdinal(string name)
		{
			// An unknown name makes Columns[name] null, so reading Ordinal throws.
			return dataTable.Columns[name].Ordinal;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetString(int i)
		{
			return Convert.ToString(this[i], CultureInfo.CurrentCulture);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetValue(int i)
		{
			return this[i];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetValues(object[] values)
		{
			for (int i = 0; i < values.Length; i++)
				values[i] = this[i];
			return values.Length;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsDBNull(int i)
		{
			// Uses DataRow.IsNull, so only DBNull counts as null here, not an empty string.
			return dataRow.IsNull(i);
		}

		/// <summary>
		/// Gets or sets the data table.
		/// </summary>
		public DataTable DataTable
		{
			get { return dataTable; }
			// Setting the table does not reset the row position.
			set { dataTable = value; }
		}
	}
}
