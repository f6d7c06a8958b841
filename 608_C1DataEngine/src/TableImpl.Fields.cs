namespace C1.DataEngine
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using SmartAssembly.Attributes;
	using Microsoft.Win32.SafeHandles;
	using System.Collections.Concurrent;
	using System.Runtime.InteropServices;
	using System.ComponentModel;

	/// <summary>
	/// Represents a table in data model.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	internal partial class TableImpl : IListSource
	{
		/// <summary>
		/// _buf and _bufd are reused row buffers, sized to the column count. _bufs and _bufsd hold
		/// one 100000-entry write buffer per long or double column.
		/// </summary>
		Metadata _meta;
		string _name;
		OrderedDictionary _columns;
		OrderedDictionary _names;
		long _rows;
		long[] _buf;
		double[] _bufd;
		List<long[]> _bufs;
		List<double[]> _bufsd;
		bool _useBuf;
		int _bufsCount;

		/// <summary>
		/// Create TableImpl object.
		/// </summary>
#if REPEATED_MEMBER
		public TableImpl(Metadata meta, string name)
		{
			_bufs = new List<long[]>();
			_bufsd = new List<double[]>();
			_useBuf = false;
			_meta = null;
			_meta = meta;
			_name = name;
			_columns = new OrderedDictionary();
			_names = new OrderedDictionary();
			_rows = 0;
			_buf = new long[0];
			_bufd = new double[0];
		}
#endif


#if REPEATED_MEMBER
		internal Metadata Meta { get { return _meta; } }
#endif

#if REPEATED_MEMBER
		public string Name { get { return _name; } }
#endif


		/// <summary>
		/// Clears table data.
		/// </summary>
#if REPEATED_MEMBER
		public void Clear()
		{
			// Only the row count and the column maps are reset. The write buffers remain.
			_rows = 0;
			_columns.Clear();
			_names.Clear();
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
		}
#endif

		/// <summary>
		/// Gets count of rows in table.
		/// </summary>
#if REPEATED_MEMBER
		public long Count
		{
			// Row count is taken from the last-added column, not from _rows.
			get { return _columns.Count > 0 ? GetColumn(_columns.Count - 1).Count : 0; }
		}
#endif

		/// <summary>
		/// Adds new column.
		/// </summary>
#if REPEATED_MEMBER
		public ColumnImpl AddColumn(string name, Type displayType)
		{
			// New columns are created with a fixed capacity of 800000000.
			ColumnImpl col = ColumnImpl.Get(Meta, name, displayType, Name, 800000000, null);
			_rows = col.Count;
			return AddColumn(col);
		}
#endif

		/// <summary>
		/// Add a column to a table.
		/// </summary>
#if REPEATED_MEMBER
		public ColumnImpl AddColumn(ColumnImpl column)
		{
			return AddColumn(column.Name, column);
		}
#endif

		/// <summary>
		/// Add a column to a table.
		/// </summary>
#if REPEATED_MEMBER
		public ColumnImpl AddColumn(string name, ColumnImpl column)
		{
			// _names maps the internal column name to the display name given here. Adding a
			// duplicate internal name throws from OrderedDictionary.
			_names.Add(column.Name, name);
			_columns.Add(column.Name, column);
			// Row buffers are reallocated whenever a column is added, so arrays returned earlier
			// by GetRow go stale.
			_buf = new long[_columns.Count];
			_bufd = new double[_columns.Count];
			return column;
		}
#endif

#if REPEATED_MEMBER
		public string GetColumnName(ColumnImpl column)
		{
			return (string)_names[column.Name];
		}
#endif

		/// <summary>
		/// Gets a column from table.
		/// </summary>
#if REPEATED_MEMBER
		public ColumnImpl GetColumn(int i)
		{
			return (ColumnImpl)_columns[i];
		}
#endif

#if REPEATED_MEMBER
		public ColumnImpl GetColumn(string name)
		{
			return (ColumnImpl)_columns[name];
		}
#endif

		/// <summary>
		/// Gets columns in table.
		/// </summary>
#if REPEATED_MEMBER
		public IEnumerable<ColumnImpl> Columns { get { return _columns.Values.Cast<ColumnImpl>(); } }
#endif


		/// <summary>
		/// Prepare all columns in table to write data.
		/// </summary>
#if REPEATED_MEMBER
		public void BeginWrite()
		{
			for (int i = 0; i < _columns.Count; i++)
			{
				GetColumn(i).BeginWrite();
				if (GetColumn(i).Type == typeof(long))
				{
					// Buffers are matched to columns by position. Column i uses _bufs[i] or
					// _bufsd[i], which assumes long and double columns are not mixed in a way that
					// skips indexes.
					if (i >= _bufs.Count)
						_bufs.Add(new long[100000]);
				}
				else if (GetColumn(i).Type == typeof(double))
				{
					if (i >= _bufsd.Count)
						_bufsd.Add(new double[100000]);
				}
			}
			_bufsCount = 0;
			_useBuf = true;
		}
#endif

		/// <summary>
		/// Close write streams to all columns in table.
		/// </summary>
#if REPEATED_MEMBER
		public void EndWrite()
		{
			// Pending buffered rows are flushed before the columns close their write streams.
			// Reversing the order would lose up to 100000 rows.
			FlushBuf(_rows);
			for (int i = 0; i < _columns.Count; i++)
				GetColumn(i).EndWrite();
			_useBuf = false;
		}
#endif


		/// <summary>
		/// Open columns to read.
		/// </summary>
#if REPEATED_MEMBER
		public void BeginRead()
		{
			for (int i = 0; i < _columns.Count; i++)
				GetColumn(i).BeginRead();
		}
#endif

		/// <summary>
		/// Close reader streams for columns in table.
		/// </summary>
#if REPEATED_MEMBER
		public void EndRead()
		{
			for (int i = 0; i < _columns.Count; i++)
				GetColumn(i).EndRead();
		}
#endif

		/// <summary>
		/// Add a row to a table.
		/// </summary>
#if REPEATED_MEMBER
		public void AddRow(long[] values)
		{
			// In buffered mode, values go into slot _bufsCount and are written when the buffer
			// fills or on EndWrite.
			long pos = _rows;
			for (int i = 0; i < values.Length; i++)
			{
				if (_useBuf)
					_bufs[i][_bufsCount] = values[i];
				else
					GetColumn(i).Write(pos, values[i]);
			}
			_rows++;
			_bufsCount++;
			// A full buffer is flushed at _rows, which now points one past the last buffered row.
			// The block therefore starts at _rows - 100000.
			if (_useBuf && _bufsCount == 100000)
				FlushBuf(_rows);
		}
#endif

		/// <summary>
		/// Add a row to a table.
		/// </summary>
#if REPEATED_MEMBER
		public void AddRow(double[] values)
		{
			long pos = _rows;
			for (int i = 0; i < values.Length; i++)
			{
				if (_useBuf)
					_bufsd[i][_bufsCount] = values[i];
				else
					GetColumn(i).Write(pos, values[i]);
			}
			_rows++;
			_bufsCount++;
			if (_useBuf && _bufsCount == 100000)
				FlushBuf(_rows);
		}
#endif

		/// <summary>
		/// Writes one row at an explicit position, converting each value to its column's display
		/// type. Types not listed are skipped, and _rows is not advanced.
		/// </summary>
#if REPEATED_MEMBER
		public void AddRow(long pos, object[] values)
		{
			for (int i = 0; i < _columns.Count; i++)
			{
				ColumnImpl col = GetColumn(i);
				Type t = col.DisplayType;
				object val = values[i];

				if (t == typeof(long))
					col.Write(pos, Convert.ToInt64(val));
				else if (t == typeof(int))
					col.Write(pos, Convert.ToInt32(val));
				else if (t == typeof(short))
					col.Write(pos, Convert.ToInt16(val));
				else if (t == typeof(byte))
					col.Write(pos, Convert.ToByte(val));
				else if (t == typeof(char))
					col.Write(pos, Convert.ToChar(val));
				else if (t == typeof(float))
					col.Write(pos, Convert.ToSingle(val));
				else if (t == typeof(double))
					col.Write(pos, Convert.ToDouble(val));
				else if (t == typeof(decimal))
					col.Write(pos, Convert.ToDecimal(val));
				else if (t == typeof(bool))
					col.Write(pos, Convert.ToBoolean(val));
				else if (t == typeof(string))
					col.Write(pos, Convert.ToString(val));
				else if (t == typeof(DateTime))
					col.Write(pos, Convert.ToDateTime(val));
				else if (t == typeof(Guid))
					col.Write(pos, Guid.Parse(Convert.ToString(val)));
			}
		}
#endif

		/// <summary>
		/// pos is the index just past the last buffered row. The block is written from pos -
		/// _bufsCount onward. Every column that is not long is flushed from the double buffer.
		/// </summary>
#if REPEATED_MEMBER
		void FlushBuf(long pos)
		{
			if (_useBuf && _bufsCount > 0)
			{
				for (int i = 0; i < _columns.Count; i++)
				{
					if (GetColumn(i).Type == typeof(long))
						GetColumn(i).WriteArray(pos - _bufsCount, _bufs[i], _bufsCount);
					else
						GetColumn(i).WriteArray(pos - _bufsCount, _bufsd[i], _bufsCount);
				}
				_bufsCount = 0;
			}
		}
#endif

		/// <summary>
		/// Writes an array with data.
		/// </summary>
#if REPEATED_MEMBER
		public void AddRows(long offset, long[] col1, long[] col2, int count)
		{
			// Assumes a two-column table. The column 0 and column 1 arrays are written at the same
			// offset.
			GetColumn(0).WriteArray(offset, col1, count);
			GetColumn(1).WriteArray(offset, col2, count);
			_rows += count;
		}
#endif

		/// <summary>
		/// Writes an array with data.
		/// </summary>
#if REPEATED_MEMBER
		public void AddRows(long offset, double[] col1, double[] col2, int count)
		{
			GetColumn(0).WriteArray(offset, col1, count);
			GetColumn(1).WriteArray(offset, col2, count);
			_rows += count;
		}
#endif

		/// <summary>
		/// Gets a row of values.
		/// </summary>
#if REPEATED_MEMBER
		public long[] GetRow(long pos)
		{
			// Returns the shared _buf, which the next call overwrites. Callers must copy it if
			// they keep it.
			for (int j = 0; j < _columns.Count; j++)
				GetColumn(j).Read(pos, out _buf[j]);
			return _buf;
		}
#endif

		/// <summary>
		/// Gets a row of values.
		/// </summary>
#if REPEATED_MEMBER
		public double[] GetRowD(long pos)
		{
			for (int j = 0; j < _columns.Count; j++)
				GetColumn(j).Read(pos, out _bufd[j]);
			return _bufd;
		}
#endif

		/// <summary>
		/// Returns a new array each call. DateTime values become short-date strings in the current
		/// culture, and unlisted types read as double.
		/// </summary>
#if REPEATED_MEMBER
		public object[] GetRowO(long pos)
		{
			object[] buf = new object[_columns.Count];
			for (int i = 0; i < _columns.Count; i++)
			{
				if (GetColumn(i).DisplayType == typeof(long))
				{
					long val;
					buf[i] = GetColumn(i).Read(pos, out val);
				}
				else if (GetColumn(i).DisplayType == typeof(int))
				{
					int val;
					buf[i] = GetColumn(i).Read(pos, out val);
				}
				else if (GetColumn(i).DisplayType == typeof(short))
				{
					short val;
					buf[i] = GetColumn(i).Read(pos, out val);
				}
				else if (GetColumn(i).DisplayType == typeof(byte))
				{
					byte val;
					buf[i] = GetColumn(i).Read(pos, out val);
				}
				else if (GetColumn(i).DisplayType == typeof(char))
				{
					char val;
					buf[i] = GetColumn(i).Read(pos, out val);
				}
				else if (GetColumn(i).DisplayType == typeof(float))
				{
					float val;
					buf[i] = GetColumn(i).Read(pos, out val);
				}
				else if (GetColumn(i).DisplayType == typeof(decimal))
				{
					decimal val;
					buf[i] = GetColumn(i).Read(pos, out val);
				}
				else if (GetColumn(i).DisplayType == typeof(bool))
				{
					bool val;
					buf[i] = GetColumn(i).Read(pos, out val);
				}
				else if (GetColumn(i).DisplayType == typeof(Guid))
				{
					Guid val;
					buf[i] = GetColumn(i).Read(pos, out val);
				}
				else if (GetColumn(i).DisplayType == typeof(DateTime))
				{
					DateTime val;
					buf[i] = GetColumn(i).Read(pos, out val);
					// The raw read result is replaced by its formatted text.
					buf[i] = val.ToString("d");
				}
				else if (GetColumn(i).DisplayType == typeof(string))
				{
					string val;
					buf[i] = GetColumn(i).Read(pos, out val);
					buf[i] = val;
				}
				else
				{
					double val;
					buf[i] = GetColumn(i).Read(pos, out val);
				}
			}
			return buf;
		}
#endif

		/// <summary>
		/// Gets an array of rows values.
		/// </summary>
#if REPEATED_MEMBER
		public void GetRows(long offset, long[] col1, long[] col2, int count)
		{
			GetColumn(0).ReadArray(offset, col1, count);
			GetColumn(1).ReadArray(offset, col2, count);
		}
#endif

		/// <summary>
		/// Gets an array of rows values.
		/// </summary>
#if REPEATED_MEMBER
		public void GetRows(long offset, double[] col1, double[] col2, int count)
		{
			GetColumn(0).ReadArray(offset, col1, count);
			GetColumn(1).ReadArray(offset, col2, count);
		}
#endif
#if REPEATED_MEMBER
		bool IListSource.ContainsListCollection
		{
			get
			{
				return false;
			}
		}
#endif
		/// <summary>
		/// Binding sees a TableView over this table. The 0 is passed to the view as given.
		/// </summary>
#if REPEATED_MEMBER
		System.Collections.IList IListSource.GetList()
		{
			return new TableView(this, 0);
		}
#endif
	}

}
