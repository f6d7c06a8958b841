namespace C1.DataEngine
{
	internal partial class BinaryOperation : BaseOperation
	{
		/// <summary>
		/// Reads both operand columns chunk by chunk, combines them with Op and writes each chunk
		/// to the result column. Every process overload here follows this scheme and differs only
		/// in element types. col1, col2 and res are reused buffers that must each hold at least
		/// min(_resLength, 100000) elements.
		/// </summary>
		private void process(byte[] col1, sbyte[] col2, byte[] res)
		{
			// A non-null _filterOids means the result rows are the filtered rows rather than a
			// contiguous range.
			bool filtered = _filterOids != null;
			// A column whose Count equals _range.Length is treated as already cut to the range and
			// read from 0. A longer column is read from StartPosition. For example, StartPosition
			// 500 on a 2000-row column with range length 1000 makes chunk i read rows 500 + i
			// onward. Under a filter the offset is always 0, since rows are then located through
			// the oids or the column already holds only filtered rows.
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			// True means a direct positional read. That happens when there is no filter, or when
			// the column has exactly as many rows as the filter and so is taken to hold only the
			// filtered rows. False means rows are looked up through _filterOids.
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			// Cancellation is checked only between chunks. A chunk already started is read,
			// computed and written in full, and chunks written before cancellation stay in the
			// result column. With _resLength 0 the loop does not run and nothing is written.
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				// Chunks are at most 100000 elements, so the cast to int cannot overflow. For
				// _resLength 250000 the chunks are 100000, 100000 and 50000, at i = 0, 100000 and
				// 200000.
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					// Reads the values for filter entries i to i + count - 1, matching this
					// chunk's result positions.
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				// Only the first count elements of res are produced for this chunk. Later elements
				// may still hold values from an earlier, longer chunk, so count is passed on to
				// WriteArray.
				Op(col1, col2, res, count);
				// The result is written at i without any offset, so the result column is indexed
				// from 0 over the range or the filtered rows.
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Computes res[k] from col1[k] and col2[k] for k below count. The base body leaves res
		/// unchanged; an operation overrides the overloads for the operand and result types it
		/// supports.
		/// </summary>
		internal virtual void Op(byte[] col1, sbyte[] col2, byte[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked read, compute and write as the first overload; byte and sbyte operands,
		/// char result.
		/// </summary>
		private void process(byte[] col1, sbyte[] col2, char[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Results are stored as char, a 16-bit unsigned type, so a value is kept exactly only
		/// within 0 to 65535.
		/// </summary>
		internal virtual void Op(byte[] col1, sbyte[] col2, char[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked loop; byte and sbyte operands, double result.
		/// </summary>
		private void process(byte[] col1, sbyte[] col2, double[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		internal virtual void Op(byte[] col1, sbyte[] col2, double[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked loop; byte and sbyte operands, float result.
		/// </summary>
		private void process(byte[] col1, sbyte[] col2, float[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		internal virtual void Op(byte[] col1, sbyte[] col2, float[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked loop; byte and sbyte operands, decimal result.
		/// </summary>
		private void process(byte[] col1, sbyte[] col2, decimal[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		internal virtual void Op(byte[] col1, sbyte[] col2, decimal[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked loop; two byte operands, long result.
		/// </summary>
		private void process(byte[] col1, byte[] col2, long[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		internal virtual void Op(byte[] col1, byte[] col2, long[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked loop; two byte operands, int result.
		/// </summary>
		private void process(byte[] col1, byte[] col2, int[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		internal virtual void Op(byte[] col1, byte[] col2, int[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked loop; two byte operands, short result.
		/// </summary>
		private void process(byte[] col1, byte[] col2, short[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		internal virtual void Op(byte[] col1, byte[] col2, short[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked loop; two byte operands, sbyte result.
		/// </summary>
		private void process(byte[] col1, byte[] col2, sbyte[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		internal virtual void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked loop; two byte operands, byte result.
		/// </summary>
		private void process(byte[] col1, byte[] col2, byte[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		internal virtual void Op(byte[] col1, byte[] col2, byte[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked loop; two byte operands, char result.
		/// </summary>
		private void process(byte[] col1, byte[] col2, char[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Both operands are at most 255, and res takes char values in the range 0 to 65535.
		/// </summary>
		internal virtual void Op(byte[] col1, byte[] col2, char[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked loop; two byte operands, double result.
		/// </summary>
		private void process(byte[] col1, byte[] col2, double[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		internal virtual void Op(byte[] col1, byte[] col2, double[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked loop; two byte operands, float result.
		/// </summary>
		private void process(byte[] col1, byte[] col2, float[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		internal virtual void Op(byte[] col1, byte[] col2, float[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked loop; two byte operands, decimal result.
		/// </summary>
		private void process(byte[] col1, byte[] col2, decimal[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		internal virtual void Op(byte[] col1, byte[] col2, decimal[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked loop; byte and char operands, long result.
		/// </summary>
		private void process(byte[] col1, char[] col2, long[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// col2 holds char code units, which C# widens implicitly to int in arithmetic, giving
		/// values 0 to 65535.
		/// </summary>
		internal virtual void Op(byte[] col1, char[] col2, long[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked loop; byte and char operands, int result.
		/// </summary>
		private void process(byte[] col1, char[] col2, int[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		internal virtual void Op(byte[] col1, char[] col2, int[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked loop; byte and char operands, short result.
		/// </summary>
		private void process(byte[] col1, char[] col2, short[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		internal virtual void Op(byte[] col1, char[] col2, short[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked loop; byte and char operands, sbyte result.
		/// </summary>
#if REPEATED_MEMBER
		private void process(byte[] col1, char[] col2, sbyte[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}
#endif

#if REPEATED_MEMBER
		internal virtual void Op(byte[] col1, char[] col2, sbyte[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked loop; byte and char operands, byte result.
		/// </summary>
#if REPEATED_MEMBER
		private void process(byte[] col1, char[] col2, byte[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}
#endif

#if REPEATED_MEMBER
		internal virtual void Op(byte[] col1, char[] col2, byte[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked loop; byte and char operands, char result.
		/// </summary>
#if REPEATED_MEMBER
		private void process(byte[] col1, char[] col2, char[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}
#endif

		/// <summary>
		/// Both the second operand and the result are char. Arithmetic on them yields int, so
		/// storing into res needs an explicit conversion back to char.
		/// </summary>
#if REPEATED_MEMBER
		internal virtual void Op(byte[] col1, char[] col2, char[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked loop; byte and char operands, double result.
		/// </summary>
#if REPEATED_MEMBER
		private void process(byte[] col1, char[] col2, double[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}
#endif

#if REPEATED_MEMBER
		internal virtual void Op(byte[] col1, char[] col2, double[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked loop; byte and char operands, float result.
		/// </summary>
#if REPEATED_MEMBER
		private void process(byte[] col1, char[] col2, float[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}
#endif

#if REPEATED_MEMBER
		internal virtual void Op(byte[] col1, char[] col2, float[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked loop; byte and char operands, decimal result.
		/// </summary>
#if REPEATED_MEMBER
		private void process(byte[] col1, char[] col2, decimal[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}
#endif

#if REPEATED_MEMBER
		internal virtual void Op(byte[] col1, char[] col2, decimal[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked loop; byte and double operands, long result.
		/// </summary>
#if REPEATED_MEMBER
		private void process(byte[] col1, double[] col2, long[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}
#endif

#if REPEATED_MEMBER
		internal virtual void Op(byte[] col1, double[] col2, long[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked loop; byte and double operands, int result.
		/// </summary>
#if REPEATED_MEMBER
		private void process(byte[] col1, double[] col2, int[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}
#endif

#if REPEATED_MEMBER
		internal virtual void Op(byte[] col1, double[] col2, int[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked loop; byte and double operands, short result.
		/// </summary>
#if REPEATED_MEMBER
		private void process(byte[] col1, double[] col2, short[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}
#endif

#if REPEATED_MEMBER
		internal virtual void Op(byte[] col1, double[] col2, short[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked loop; byte and double operands, sbyte result.
		/// </summary>
#if REPEATED_MEMBER
		private void process(byte[] col1, double[] col2, sbyte[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}
#endif

#if REPEATED_MEMBER
		internal virtual void Op(byte[] col1, double[] col2, sbyte[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked loop; byte and double operands, byte result.
		/// </summary>
#if REPEATED_MEMBER
		private void process(byte[] col1, double[] col2, byte[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}
#endif

#if REPEATED_MEMBER
		internal virtual void Op(byte[] col1, double[] col2, byte[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked loop; byte and double operands, char result.
		/// </summary>
#if REPEATED_MEMBER
		private void process(byte[] col1, double[] col2, char[] res)
		{
			bool filtered = _filterOids != null;
			long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool filter1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)System.Math.Min(_resLength - i, 100000);
				if (filter1)
				{
					_columns[0].ReadArray(i + offset1, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (filter2)
				{
					_columns[1].ReadArray(i + offset2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}
#endif

		/// <summary>
		/// A double value needs an explicit conversion to be stored as char, and only 0 to 65535
		/// fits.
		/// </summary>
#if REPEATED_MEMBER
		internal virtual void Op(byte[] col1, double[] col2, char[] res, int count)
		{
		}
#endif
	}
}
