/*
 * Holds an ordered set of named columns that together form rows, and moves rows into and out of
 * them. Between BeginWrite and EndWrite, AddRow with long or double values fills per-column chunk
 * buffers of 100000 rows, which FlushBuf writes as arrays; outside that window each value goes
 * straight to its column. GetRow and GetRowD reuse one shared array per type, and the IListSource
 * members expose the table through a TableView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Collections.Specialized;
using System.Linq;

namespace C1.DataEngine
{
	/// <summary>
	/// Represents table.
	/// </summary>
	internal class Table : IListSource
	{
		private string _name;
		/// <summary>
		/// Keyed by column name and kept in insertion order, so the same column is reachable by
		/// name or by position.
		/// </summary>
		private OrderedDictionary _columns;
		/// <summary>
		/// Next row position, used by AddRow and as the end position passed to FlushBuf.
		/// </summary>
		private long _rows;

		/// <summary>
		/// Single-row buffers returned by GetRow and GetRowD; each call overwrites and returns the
		/// same array.
		/// </summary>
		private long[] _buf;
		private double[] _bufd;

		/// <summary>
		/// Per-column chunk buffers with one slot per column in each list; a slot is null where the
		/// column's storage type does not match the list.
		/// </summary>
		private List<long[]> _bufs = new List<long[]>();
		private List<double[]> _bufsd = new List<double[]>();

		private int _bufsCount;
		/// <summary>
		/// True only between BeginWrite and EndWrite; decides whether AddRow buffers values or
		/// writes them directly.
		/// </summary>
		private bool _useBuf;

		/// <summary>
		/// Initializes a new instance of the <see cref="Table"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		public Table(string name)
		{
			_name = name;
			_columns = new OrderedDictionary();
			_rows = 0;
			_buf = new long[0];
			_bufd = new double[0];
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Clears this instance.
		/// </summary>
		public void Clear()
		{
			// Resets only the row counter; the columns keep their stored data.
			_rows = 0;
		}

		/// <summary>
		/// Gets the count.
		/// </summary>
		public long Count
		{
			// Reads the count of the first column, so the table needs at least one column.
			get { return GetColumn(0).Count; }
		}

		/// <summary>
		/// Adds the column.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="displayType">Type of the display.</param>
		public Column AddColumn(string name, Type displayType)
		{
			// Uses a fixed capacity and takes the row count from the returned column, which may
			// already hold rows.
			var column = Column.Get(name, displayType, Name, 800000000L);
			_rows = column.Count;
			return AddColumn(column);
		}

		public Column AddColumn(Column column)
		{
			// OrderedDictionary.Add throws for a name already present, so column names must be
			// unique within a table.
			_columns.Add(column.Name, column);

			// reallocate buf
			_buf = new long[_columns.Count];
			// Both row buffers are recreated at the new column count, which discards their earlier
			// contents.
			_bufd = new double[_columns.Count];

			return column;
		}

		/// <summary>
		/// Gets the column.
		/// </summary>
		/// <param name="i">Column index.</param>
		public Column GetColumn(int i)
		{
			return (Column)_columns[i];
		}

		/// <summary>
		/// Gets the column.
		/// </summary>
		/// <param name="name">The name.</param>
		public Column GetColumn(string name)
		{
			// Returns null when no column has that name, because the OrderedDictionary indexer
			// does so for a missing key.
			return (Column)_columns[name];
		}

		public IEnumerable<Column> Columns
		{
			get { return _columns.Values.Cast<Column>(); }
		}

		/// <summary>
		/// Begins the write.
		/// </summary>
		public void BeginWrite()
		{
			for (int i = 0; i < _columns.Count; i++)
			{
				GetColumn(i).BeginWrite();

				// Buffers are indexed by column position; both lists grow with every column so
				// indexes match, and the slot of the other type stays empty.
				if (i >= _bufs.Count)
				{
					_bufs.Add(GetColumn(i).Type == typeof(long) ? new long[100000] : null);
				}
				if (i >= _bufsd.Count)
				{
					_bufsd.Add(GetColumn(i).Type == typeof(double) ? new double[100000] : null);
				}
			}

			// Starts a fresh chunk; buffers created by an earlier BeginWrite are reused rather
			// than reallocated.
			_bufsCount = 0;
			_useBuf = true;
		}

		/// <summary>
		/// Ends the write.
		/// </summary>
		public void EndWrite()
		{
			// Flushes the partial last chunk before the columns close their write sessions, so
			// rows added since the last full chunk reach storage.
			FlushBuf(_rows);
			for (int i = 0; i < _columns.Count; i++)
			{
				GetColumn(i).EndWrite();
			}
			_useBuf = false;
		}

		/// <summary>
		/// Begins the read.
		/// </summary>
		public void BeginRead()
		{
			for (int i = 0; i < _columns.Count; i++)
			{
				GetColumn(i).BeginRead();
			}
		}

		/// <summary>
		/// Ends the read.
		/// </summary>
		public void EndRead()
		{
			for (int i = 0; i < _columns.Count; i++)
			{
				GetColumn(i).EndRead();
			}
		}

		/// <summary>
		/// Adds the row.
		/// </summary>
		/// <param name="values">The values.</param>
		public void AddRow(long[] values)
		{
			var offset = _rows;
			for (int i = 0; i < values.Length; i++)
			{
				if (_useBuf)
				{
					// Buffered long values need a long column at each index, since other columns
					// have a null slot in _bufs.
					_bufs[i][_bufsCount] = values[i];
				}
				else
				{
					GetColumn(i).Write(offset, values[i]);
				}
			}
			_rows++;
			_bufsCount++;

			// At 100000 rows the chunk is full; with _rows at 100000 the flush writes it to
			// positions 0 to 99999, and the next full chunk goes to 100000 onward.
			if (_useBuf && _bufsCount == 100000)
			{
				FlushBuf(_rows);
			}
		}

		public void AddRow(double[] values)
		{
			var offset = _rows;
			for (int i = 0; i < values.Length; i++)
			{
				if (_useBuf)
				{
					_bufsd[i][_bufsCount] = values[i];
				}
				else
				{
					GetColumn(i).Write(offset, values[i]);
				}
			}
			_rows++;
			_bufsCount++;

			if (_useBuf && _bufsCount == 100000)
			{
				FlushBuf(_rows);
			}
		}

		public void AddRow(long pos, object[] values)
		{
			// Writes at an explicit position without touching _rows or the buffers, converting
			// each value to the column's display type; columns of other display types are skipped,
			// and a Guid is parsed from the value's string form.
			for (int j = 0; j < _columns.Count; j++)
			{
				var column = GetColumn(j);
				var type = column.DisplayType;
				var value = values[j];

				if (type == typeof(Int64))
				{
					column.Write(pos, Convert.ToInt64(value));
				}
				else if (type == typeof(Int32))
				{
					column.Write(pos, Convert.ToInt32(value));
				}
				else if (type == typeof(Int16))
				{
					column.Write(pos, Convert.ToInt16(value));
				}
				else if (type == typeof(byte))
				{
					column.Write(pos, Convert.ToByte(value));
				}
				else if (type == typeof(char))
				{
					column.Write(pos, Convert.ToChar(value));
				}
				else if (type == typeof(float))
				{
					column.Write(pos, Convert.ToSingle(value));
				}
				else if (type == typeof(decimal))
				{
					column.Write(pos, Convert.ToDecimal(value));
				}
				else if (type == typeof(bool))
				{
					column.Write(pos, Convert.ToBoolean(value));
				}
				else if (type == typeof(Guid))
				{
					column.Write(pos, Guid.Parse(Convert.ToString(value)));
				}
				else if (type == typeof(DateTime))
				{
					column.Write(pos, Convert.ToDateTime(value));
				}
				else if (type == typeof(string))
				{
					column.Write(pos, Convert.ToString(value));
				}
				else if (type == typeof(double))
				{
					column.Write(pos, Convert.ToDouble(value));
				}
			}
		}

		/// <summary>
		/// Writes the buffered rows as one array per column, ending just before pos: with pos
		/// 250000 and 50000 buffered rows the block starts at 200000. Long columns take their
		/// values from _bufs and every other column from _bufsd.
		/// </summary>
		void FlushBuf(long pos)
		{
			if (_useBuf && _bufsCount > 0)
			{
				for (int i = 0; i < _columns.Count; i++)
				{
					if (GetColumn(i).Type == typeof(long))
					{
						GetColumn(i).WriteArray(pos - _bufsCount, _bufs[i], _bufsCount);
					}
					else
					{
						GetColumn(i).WriteArray(pos - _bufsCount, _bufsd[i], _bufsCount);
					}
				}
				_bufsCount = 0;
			}
		}

		/// <summary>
		/// Writes only the first two columns and advances _rows by count.
		/// </summary>
		public void AddRows(long offset, long[] col1, long[] col2, int count)
		{
			GetColumn(0).WriteArray(offset, col1, count);
			GetColumn(1).WriteArray(offset, col2, count);
			_rows += count;
		}

		public void AddRows(long offset, double[] col1, double[] col2, int count)
		{
			GetColumn(0).WriteArray(offset, col1, count);
			GetColumn(1).WriteArray(offset, col2, count);
			_rows += count;
		}

		/// <summary>
		/// Gets the row.
		/// </summary>
		/// <param name="pos">Row position.</param>
		public long[] GetRow(long pos)
		{
			// Fills and returns the shared _buf, so a caller that keeps a row must copy it before
			// the next call.
			for (int i = 0; i < _columns.Count; i++)
			{
				GetColumn(i).Read(pos, out _buf[i]);
			}

			return _buf;
		}

		public double[] GetRowD(long pos)
		{
			for (int i = 0; i < _columns.Count; i++)
			{
				GetColumn(i).Read(pos, out _bufd[i]);
			}

			return _bufd;
		}

		/// <summary>
		/// Gets the row.
		/// </summary>
		/// <param name="pos">Row position.</param>
		public object[] GetRowO(long pos)
		{
			var row = new object[_columns.Count];

			for (int i = 0; i < _columns.Count; i++)
			{
				if (GetColumn(i).DisplayType == typeof(Int64))
				{
					long val;
					row[i] = GetColumn(i).Read(pos, out val);
				}
				else if (GetColumn(i).DisplayType == typeof(Int32))
				{
					int val;
					row[i] = GetColumn(i).Read(pos, out val);
				}
				else if (GetColumn(i).DisplayType == typeof(Int16))
				{
					Int16 val;
					row[i] = GetColumn(i).Read(pos, out val);
				}
				else if (GetColumn(i).DisplayType == typeof(byte))
				{
					byte val;
					row[i] = GetColumn(i).Read(pos, out val);
				}
				else if (GetColumn(i).DisplayType == typeof(char))
				{
					char val;
					row[i] = GetColumn(i).Read(pos, out val);
				}
				else if (GetColumn(i).DisplayType == typeof(float))
				{
					float val;
					row[i] = GetColumn(i).Read(pos, out val);
				}
				else if (GetColumn(i).DisplayType == typeof(decimal))
				{
					Decimal val;
					row[i] = GetColumn(i).Read(pos, out val);
				}
				else if (GetColumn(i).DisplayType == typeof(bool))
				{
					bool val;
					row[i] = GetColumn(i).Read(pos, out val);
				}
				else if (GetColumn(i).DisplayType == typeof(Guid))
				{
					Guid val;
					row[i] = GetColumn(i).Read(pos, out val);
				}
				else if (GetColumn(i).DisplayType == typeof(DateTime))
				{
					DateTime val;
					row[i] = GetColumn(i).Read(pos, out val);
					// Dates come back as short date strings formatted with the current culture.
					row[i] = val.ToShortDateString();
				}
				else if (GetColumn(i).DisplayType == typeof(string))
				{
					string val;
					row[i] = GetColumn(i).Read(pos, out val);
					row[i] = val;
				}
				else
				{
					// Any display type not matched above is read as a double.
					double val;
					row[i] = GetColumn(i).Read(pos, out val);
				}
			}

			return row;
		}

		public void GetRows(long offset, long[] col1, long[] col2, int count)
		{
			GetColumn(0).ReadArray(offset, col1, count);
			GetColumn(1).ReadArray(offset, col2, count);
		}

		public void GetRows(long offset, double[] col1, double[] col2, int count)
		{
			GetColumn(0).ReadArray(offset, col1, count);
			GetColumn(1).ReadArray(offset, col2, count);
		}

		#region IListSource Members

		bool System.ComponentModel.IListSource.ContainsListCollection
		{
			get { return false; }
		}

		System.Collections.IList System.ComponentModel.IListSource.GetList()
		{
			return new TableView(this);
		}

		#endregion
	}
}
