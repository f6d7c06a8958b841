using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Evaluates a two-argument operator over whole columns. Each private process overload handles
	/// one combination of argument and result element types. It streams _columns[0] and _columns[1]
	/// in blocks, calls the matching virtual Op on each block, and writes the block to
	/// _resultColumn at the same output position. The overloads differ only in element types, so
	/// any change to the loop must be repeated in every one of them.
	/// </summary>
	internal partial class BinaryOperation : BaseOperation
	{
		#region process add_2
		// process method for binary operator:
		//    function arguments: System.Byte v System.Decimal, System.Single
		//    return type: System.Single
		private void process(byte[] col1, decimal[] col2, float[] res) {
			// Byte v Decimal into Single. When a filter is present it takes precedence over the
			// row range: both start offsets drop to 0, and _range.StartPosition is never used.
			var filterOids = _filterOids != null;
			// Offset into the first argument when it is read by position. A column whose Count
			// equals _range.Length already holds just the range, so it is read from 0; any other
			// column is read from _range.StartPosition. Example: a range starting at 500 with
			// length 1,000 reads rows 500 to 1,499 of a 10,000-row column, but rows 0 to 999 of a
			// 1,000-row column.
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			// Decided separately from the first argument, so one column may already be cut to the
			// range while the other is read at the range offset.
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			// True means the first argument is read by position. Without a filter this always
			// holds. With a filter, a column whose Count equals _filterOids.Count is read straight
			// through, because it already has one entry per filtered row. Any other column is
			// gathered through the filter ids.
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			// Same test for the second argument, independent of the first, so the two arguments
			// may use different read modes in the same call.
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			// Output position. It is long to match _resLength; each block is still small enough
			// for an int count.
			var pos = (long)0;
			// Cancellation is checked only between blocks, so a block that has started is always
			// finished and written. After a cancel, the result column holds the leading complete
			// blocks and nothing beyond them. A _resLength of 0 or less writes nothing.
			while (pos < _resLength && !_cancelled) {
				// A block is at most 100,000 rows, so the int cast cannot overflow. Example: a
				// _resLength of 250,000 gives blocks of 100,000, 100,000 and 50,000. The same
				// buffers are reused for every block, so each must hold at least min(_resLength,
				// 100,000) elements.
				var count = (int)Math.Min(_resLength - pos, 100000L);

				// A positional read starts at pos plus the offset. A gathered read passes pos as
				// an index into the filter ids, not as a row number.
				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				// Only the first count entries of col1, col2 and res belong to this block. In a
				// shorter final block the rest still hold values from the block before, so Op must
				// stay within count. The base Op does nothing and leaves res as it was; derived
				// classes supply the calculation. Conversion to the result type and overflow
				// handling rest entirely with Op.
				Op(col1, col2, res, count);
				// Written at pos in the result, never at a source row, so the result is dense:
				// result row n pairs the nth selected row of each argument.
				_resultColumn.WriteArray(pos, res, count);
				// Advances by exactly the rows just written, so unless cancelled the loop ends
				// with pos equal to _resLength.
				pos += count;
			}
		}
		// binary operator for function arguments: System.Byte v System.Decimal, System.Single
		// operation method declaration
		internal virtual void Op(byte[] col1, decimal[] col2, float[] res, int count) {}
		#endregion
		
		#region process add_3
		// process method for binary operator:
		//    function arguments: System.Byte v System.Decimal, System.Decimal
		//    return type: System.Decimal
		private void process(byte[] col1, decimal[] col2, decimal[] res) {
			// Byte v Decimal into Decimal. The offsets, filter rules and 100,000-row blocks match
			// the Single-result overload; only the buffer element types differ.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Byte v System.Decimal, System.Decimal
		// operation method declaration
		internal virtual void Op(byte[] col1, decimal[] col2, decimal[] res, int count) {}
		#endregion
		
		#region process add_16
		// process method for binary operator:
		//    function arguments: System.Char v System.Int64, System.Int64
		//    return type: System.Int64
		private void process(char[] col1, long[] col2, long[] res) {
			// Char v Int64 into Int64. The filter comes ahead of the range, each column gets its
			// own offset and read mode, and blocks are up to 100,000 rows.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int64, System.Int64
		// operation method declaration
		internal virtual void Op(char[] col1, long[] col2, long[] res, int count) {}
		#endregion
		
		#region process add_19
		// process method for binary operator:
		//    function arguments: System.Char v System.Int64, System.Int32
		//    return type: System.Int32
		private void process(char[] col1, long[] col2, int[] res) {
			// Char v Int64 into Int32. The result is narrower than the second argument and this
			// loop does no range check, so values outside Int32 are left to the matching Op.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int64, System.Int32
		// operation method declaration
		internal virtual void Op(char[] col1, long[] col2, int[] res, int count) {}
		#endregion
		
		#region process add_22
		// process method for binary operator:
		//    function arguments: System.Char v System.Int64, System.Int16
		//    return type: System.Int16
		private void process(char[] col1, long[] col2, short[] res) {
			// Char v Int64 into Int16. As with the Int32 result, narrowing is left to Op; this
			// loop only moves blocks.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int64, System.Int16
		// operation method declaration
		internal virtual void Op(char[] col1, long[] col2, short[] res, int count) {}
		#endregion
		
		#region process add_25
		// process method for binary operator:
		//    function arguments: System.Char v System.Int64, System.SByte
		//    return type: System.SByte
		private void process(char[] col1, long[] col2, sbyte[] res) {
			// Char v Int64 into SByte. This loop checks no range, so every conversion to the
			// signed byte result is up to Op.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int64, System.SByte
		// operation method declaration
		internal virtual void Op(char[] col1, long[] col2, sbyte[] res, int count) {}
		#endregion
		
		#region process add_28
		// process method for binary operator:
		//    function arguments: System.Char v System.Int64, System.Byte
		//    return type: System.Byte
		private void process(char[] col1, long[] col2, byte[] res) {
			// Char v Int64 into Byte. Negative or large second-argument values are the concern of
			// Op; the loop itself never inspects element values.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int64, System.Byte
		// operation method declaration
		internal virtual void Op(char[] col1, long[] col2, byte[] res, int count) {}
		#endregion
		
		#region process add_31
		// process method for binary operator:
		//    function arguments: System.Char v System.Int64, System.Char
		//    return type: System.Char
		private void process(char[] col1, long[] col2, char[] res) {
			// Char v Int64 into Char. The loop is the same; Op alone decides how the sum becomes a
			// UTF-16 code unit.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int64, System.Char
		// operation method declaration
		internal virtual void Op(char[] col1, long[] col2, char[] res, int count) {}
		#endregion
		
		#region process add_34
		// process method for binary operator:
		//    function arguments: System.Char v System.Int64, System.Double
		//    return type: System.Double
		private void process(char[] col1, long[] col2, double[] res) {
			// Char v Int64 into Double. The read rules and block sizing match the other overloads;
			// only the buffer types change.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int64, System.Double
		// operation method declaration
		internal virtual void Op(char[] col1, long[] col2, double[] res, int count) {}
		#endregion
		
		#region process add_37
		// process method for binary operator:
		//    function arguments: System.Char v System.Int64, System.Single
		//    return type: System.Single
		private void process(char[] col1, long[] col2, float[] res) {
			// Char v Int64 into Single. The offsets and filter tests are computed once before the
			// loop, and the buffers are reused for every block.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int64, System.Single
		// operation method declaration
		internal virtual void Op(char[] col1, long[] col2, float[] res, int count) {}
		#endregion
		
		#region process add_40
		// process method for binary operator:
		//    function arguments: System.Char v System.Int64, System.Decimal
		//    return type: System.Decimal
		private void process(char[] col1, long[] col2, decimal[] res) {
			// Char v Int64 into Decimal. The block loop is unchanged, and Op still sees at most
			// 100,000 rows per call.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int64, System.Decimal
		// operation method declaration
		internal virtual void Op(char[] col1, long[] col2, decimal[] res, int count) {}
		#endregion
		
		#region process add_43
		// process method for binary operator:
		//    function arguments: System.Char v System.Int32, System.Int64
		//    return type: System.Int64
		private void process(char[] col1, int[] col2, long[] res) {
			// Char v Int32 into Int64. The result is wider than either argument; the block
			// handling is identical to the Int64-argument overloads.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int32, System.Int64
		// operation method declaration
		internal virtual void Op(char[] col1, int[] col2, long[] res, int count) {}
		#endregion
		
		#region process add_46
		// process method for binary operator:
		//    function arguments: System.Char v System.Int32, System.Int32
		//    return type: System.Int32
		private void process(char[] col1, int[] col2, int[] res) {
			// Char v Int32 into Int32. This loop adds no overflow check, so any such handling
			// belongs in Op.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int32, System.Int32
		// operation method declaration
		internal virtual void Op(char[] col1, int[] col2, int[] res, int count) {}
		#endregion
		
		#region process add_49
		// process method for binary operator:
		//    function arguments: System.Char v System.Int32, System.Int16
		//    return type: System.Int16
		private void process(char[] col1, int[] col2, short[] res) {
			// Char v Int32 into Int16. The result is narrower than the second argument, and range
			// handling is left to Op.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int32, System.Int16
		// operation method declaration
		internal virtual void Op(char[] col1, int[] col2, short[] res, int count) {}
		#endregion
		
		#region process add_52
		// process method for binary operator:
		//    function arguments: System.Char v System.Int32, System.SByte
		//    return type: System.SByte
		private void process(char[] col1, int[] col2, sbyte[] res) {
			// Char v Int32 into SByte. The loop only reads, calls Op and writes, and never checks
			// value ranges.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int32, System.SByte
		// operation method declaration
		internal virtual void Op(char[] col1, int[] col2, sbyte[] res, int count) {}
		#endregion
		
		#region process add_55
		// process method for binary operator:
		//    function arguments: System.Char v System.Int32, System.Byte
		//    return type: System.Byte
		private void process(char[] col1, int[] col2, byte[] res) {
			// Char v Int32 into Byte. Conversion of negative or large values is decided by Op, not
			// here.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int32, System.Byte
		// operation method declaration
		internal virtual void Op(char[] col1, int[] col2, byte[] res, int count) {}
		#endregion
		
		#region process add_58
		// process method for binary operator:
		//    function arguments: System.Char v System.Int32, System.Char
		//    return type: System.Char
		private void process(char[] col1, int[] col2, char[] res) {
			// Char v Int32 into Char. The filter and range handling are the same as in every other
			// overload.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int32, System.Char
		// operation method declaration
		internal virtual void Op(char[] col1, int[] col2, char[] res, int count) {}
		#endregion
		
		#region process add_61
		// process method for binary operator:
		//    function arguments: System.Char v System.Int32, System.Double
		//    return type: System.Double
		private void process(char[] col1, int[] col2, double[] res) {
			// Char v Int32 into Double. The buffers must be sized for the largest block, as in the
			// first overload.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int32, System.Double
		// operation method declaration
		internal virtual void Op(char[] col1, int[] col2, double[] res, int count) {}
		#endregion
		
		#region process add_64
		// process method for binary operator:
		//    function arguments: System.Char v System.Int32, System.Single
		//    return type: System.Single
		private void process(char[] col1, int[] col2, float[] res) {
			// Char v Int32 into Single. Each argument independently picks either a positional or a
			// gathered read.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int32, System.Single
		// operation method declaration
		internal virtual void Op(char[] col1, int[] col2, float[] res, int count) {}
		#endregion
		
		#region process add_67
		// process method for binary operator:
		//    function arguments: System.Char v System.Int32, System.Decimal
		//    return type: System.Decimal
		private void process(char[] col1, int[] col2, decimal[] res) {
			// Char v Int32 into Decimal. Partial results after a cancel end on a block boundary,
			// as in the other overloads.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int32, System.Decimal
		// operation method declaration
		internal virtual void Op(char[] col1, int[] col2, decimal[] res, int count) {}
		#endregion
		
		#region process add_70
		// process method for binary operator:
		//    function arguments: System.Char v System.Int16, System.Int64
		//    return type: System.Int64
		private void process(char[] col1, short[] col2, long[] res) {
			// Char v Int16 into Int64. The block loop is unchanged; only the element types differ.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int16, System.Int64
		// operation method declaration
		internal virtual void Op(char[] col1, short[] col2, long[] res, int count) {}
		#endregion
		
		#region process add_73
		// process method for binary operator:
		//    function arguments: System.Char v System.Int16, System.Int32
		//    return type: System.Int32
		private void process(char[] col1, short[] col2, int[] res) {
			// Char v Int16 into Int32. The result is wider than both arguments, and Op performs
			// the calculation.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int16, System.Int32
		// operation method declaration
		internal virtual void Op(char[] col1, short[] col2, int[] res, int count) {}
		#endregion
		
		#region process add_76
		// process method for binary operator:
		//    function arguments: System.Char v System.Int16, System.Int16
		//    return type: System.Int16
		private void process(char[] col1, short[] col2, short[] res) {
			// Char v Int16 into Int16. Overflow, if any, is handled by Op; this loop does not
			// check it.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int16, System.Int16
		// operation method declaration
		internal virtual void Op(char[] col1, short[] col2, short[] res, int count) {}
		#endregion
		
		#region process add_79
		// process method for binary operator:
		//    function arguments: System.Char v System.Int16, System.SByte
		//    return type: System.SByte
		private void process(char[] col1, short[] col2, sbyte[] res) {
			// Char v Int16 into SByte. The result is narrower than both arguments, and range
			// handling is left to Op.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int16, System.SByte
		// operation method declaration
		internal virtual void Op(char[] col1, short[] col2, sbyte[] res, int count) {}
		#endregion
		
		#region process add_82
		// process method for binary operator:
		//    function arguments: System.Char v System.Int16, System.Byte
		//    return type: System.Byte
		private void process(char[] col1, short[] col2, byte[] res) {
			// Char v Int16 into Byte. Conversion of negative second-argument values rests with Op.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int16, System.Byte
		// operation method declaration
		internal virtual void Op(char[] col1, short[] col2, byte[] res, int count) {}
		#endregion
		
		#region process add_85
		// process method for binary operator:
		//    function arguments: System.Char v System.Int16, System.Char
		//    return type: System.Char
		private void process(char[] col1, short[] col2, char[] res) {
			// Char v Int16 into Char. The per-column offsets and read modes are the same as in the
			// first overload.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int16, System.Char
		// operation method declaration
		internal virtual void Op(char[] col1, short[] col2, char[] res, int count) {}
		#endregion
		
		#region process add_88
		// process method for binary operator:
		//    function arguments: System.Char v System.Int16, System.Double
		//    return type: System.Double
		private void process(char[] col1, short[] col2, double[] res) {
			// Char v Int16 into Double. The same blocks of up to 100,000 rows are used, and
			// cancellation is checked between blocks.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int16, System.Double
		// operation method declaration
		internal virtual void Op(char[] col1, short[] col2, double[] res, int count) {}
		#endregion
		
		#region process add_91
		// process method for binary operator:
		//    function arguments: System.Char v System.Int16, System.Single
		//    return type: System.Single
		private void process(char[] col1, short[] col2, float[] res) {
			// Char v Int16 into Single. The filter ids, when present, override the row range for
			// both arguments.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int16, System.Single
		// operation method declaration
		internal virtual void Op(char[] col1, short[] col2, float[] res, int count) {}
		#endregion
		
		#region process add_94
		// process method for binary operator:
		//    function arguments: System.Char v System.Int16, System.Decimal
		//    return type: System.Decimal
		private void process(char[] col1, short[] col2, decimal[] res) {
			// Char v Int16 into Decimal. The result is written at the output position, so it stays
			// dense under a filter.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.Int16, System.Decimal
		// operation method declaration
		internal virtual void Op(char[] col1, short[] col2, decimal[] res, int count) {}
		#endregion
		
		#region process add_97
		// process method for binary operator:
		//    function arguments: System.Char v System.SByte, System.Int64
		//    return type: System.Int64
		private void process(char[] col1, sbyte[] col2, long[] res) {
			// Char v SByte into Int64. The block loop is unchanged; the second argument is a
			// signed byte.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.SByte, System.Int64
		// operation method declaration
		internal virtual void Op(char[] col1, sbyte[] col2, long[] res, int count) {}
		#endregion
		
		#region process add_100
		// process method for binary operator:
		//    function arguments: System.Char v System.SByte, System.Int32
		//    return type: System.Int32
		private void process(char[] col1, sbyte[] col2, int[] res) {
			// Char v SByte into Int32. Same reading rules and block sizing; Op supplies the
			// calculation and the conversion.
			var filterOids = _filterOids != null;
			var startArg1 = filterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var startArg2 = filterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var filterArg1 = !filterOids || _columns[0].Count == _filterOids.Count;
			var filterArg2 = !filterOids || _columns[1].Count == _filterOids.Count;
			var pos = (long)0;
			while (pos < _resLength && !_cancelled) {
				var count = (int)Math.Min(_resLength - pos, 100000L);

				if (filterArg1) _columns[0].ReadArray(pos + startArg1, col1, count);
				else           _columns[0].ReadArray(_filterOids, pos, col1, count);
 
				if (filterArg2) _columns[1].ReadArray(pos + startArg2, col2, count);
				else           _columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
		// binary operator for function arguments: System.Char v System.SByte, System.Int32
		// operation method declaration
		internal virtual void Op(char[] col1, sbyte[] col2, int[] res, int count) {}
		#endregion
	}
}
