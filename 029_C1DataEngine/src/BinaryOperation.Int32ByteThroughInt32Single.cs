using System;
using System.Collections.Concurrent;

namespace C1.DataEngine
{
	/// <summary>
	/// Base for operations that combine two columns element by element. Each process overload
	/// handles one mix of left, right and result element types. It reads both columns in batches of
	/// at most 100,000 values into buffers the caller supplies. It passes each batch to the
	/// matching Op overload, then writes the batch to _resultColumn at the same output position.
	/// Derived operations supply the arithmetic by overriding the Op overload for their types. The
	/// base Op bodies are empty and put nothing into res.
	/// </summary>
	internal class BinaryOperation : BaseOperation
	{
		/// <summary>
		/// Left values are Int32, right values Byte, results SByte. col1, col2 and res are reused
		/// for every batch, so each must hold at least min(_resLength, 100000) elements. Only the
		/// first batchCount entries of a batch are meaningful. After a short last batch, the tail
		/// still holds the previous batch's values.
		/// </summary>
		private void process(int[] col1, byte[] col2, sbyte[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			// With a filter the range is ignored, so both offsets are 0. Without a filter, a
			// column whose Count equals the range length is taken to hold only the range, so its
			// index 0 is the range start. Any other column is read from _range.StartPosition
			// onward. Example: with a range start of 500 and a length of 1,000, a column of 5,000
			// values is read from 500 + outPos, and a column of 1,000 values is read from outPos.
			// This offset is applied to column 0.
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			// Same rule for column 1; offset1 pairs with _columns[1] and offset2 with _columns[0].
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			// Column 0 is read as a contiguous run when there is no filter. It is also read that
			// way when it already holds exactly one value per filter oid; then the offset is 0 and
			// position n is the nth filtered row. Otherwise its values are gathered through
			// _filterOids. Example: with 300 filter oids, a column of 300 values is read from
			// outPos directly, and a column of 10,000 values is read by oid.
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			// Same choice for column 1, made on its own, so one column may be read as a run while
			// the other goes through the filter.
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			// outPos is a long because the result length may exceed Int32 range. When _resLength
			// is 0 the body never runs and nothing is read or written.
			for (var outPos = 0L; outPos < _resLength; )
			{
				// The cast cannot overflow since the value is at most 100,000. Example: 250,000
				// results give batches of 100,000, 100,000 and 50,000.
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				// The contiguous read starts at the output position plus the column's offset. The
				// filtered read takes batchCount oids starting at index outPos in _filterOids.
				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				// Both buffers must be filled before Op runs. Op must fill res[0..batchCount) from
				// col1 and col2 at matching indexes, going by count and not by array length.
				Op(col1, col2, res, batchCount);

				// Results are written by output position, not by source row, so output row n
				// matches the nth filtered oid or the nth row of the range.
				_resultColumn.WriteArray(outPos, res, batchCount);

				// Advance by the actual batch size so the last short batch ends the loop exactly
				// at _resLength.
				outPos += batchCount;
			}
		}
		/// <summary>
		/// Override point for Int32 with Byte giving SByte. Implementations write res[i] from
		/// col1[i] and col2[i] for every i below count; entries at count and beyond belong to no
		/// row. The base body does nothing.
		/// </summary>
		internal virtual void Op(Int32[] col1, Byte[] col2, sbyte[] res, int count) { }
		/// <summary>
		/// Int32 and Byte inputs with Byte results. Offsets, read choices and batching follow the
		/// SByte overload above, and the same buffer size rule applies.
		/// </summary>
		private void process(int[] col1, byte[] col2, byte[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Byte[] col2, Byte[] res, int count) { }
		/// <summary>
		/// Int32 and Byte inputs with Char results; reads and batching match the overloads above.
		/// </summary>
		private void process(int[] col1, byte[] col2, char[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Byte[] col2, Char[] res, int count) { }
		/// <summary>
		/// Int32 and Byte inputs with Double results; each batch is read, combined by the Double Op
		/// overload, then written before the next batch.
		/// </summary>
		private void process(int[] col1, byte[] col2, double[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Byte[] col2, Double[] res, int count) { }
		/// <summary>
		/// Int32 and Byte inputs with Single results; the buffers must hold at least
		/// min(_resLength, 100000) entries.
		/// </summary>
		private void process(int[] col1, byte[] col2, float[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Byte[] col2, Single[] res, int count) { }
		/// <summary>
		/// Int32 and Byte inputs with Decimal results; with a filter, each column is read either as
		/// a run or by oid according to its own Count.
		/// </summary>
		private void process(int[] col1, byte[] col2, decimal[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Byte[] col2, Decimal[] res, int count) { }
		/// <summary>
		/// Int32 and Char inputs with Int64 results; from here on the right column holds Char
		/// values, read with the same offset and filter rules.
		/// </summary>
		private void process(int[] col1, char[] col2, long[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Char[] col2, Int64[] res, int count) { }
		/// <summary>
		/// Int32 and Char inputs with Int32 results; reads and batching match the Byte overloads.
		/// </summary>
		private void process(int[] col1, char[] col2, int[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Char[] col2, Int32[] res, int count) { }
		/// <summary>
		/// Int32 and Char inputs with Int16 results; only the first batchCount entries of res reach
		/// the result column.
		/// </summary>
		private void process(int[] col1, char[] col2, short[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Char[] col2, Int16[] res, int count) { }
		/// <summary>
		/// Int32 and Char inputs with SByte results; the result column is filled in output order,
		/// 100,000 values at a time.
		/// </summary>
		private void process(int[] col1, char[] col2, sbyte[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Char[] col2, SByte[] res, int count) { }
		/// <summary>
		/// Int32 and Char inputs with Byte results; reads, offsets and batching follow the first
		/// overload.
		/// </summary>
		private void process(int[] col1, char[] col2, byte[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Char[] col2, Byte[] res, int count) { }
		/// <summary>
		/// Int32 and Char inputs with Char results; both sources and the result share output
		/// position outPos per batch.
		/// </summary>
		private void process(int[] col1, char[] col2, char[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Char[] col2, Char[] res, int count) { }
		/// <summary>
		/// Int32 and Char inputs with Double results; the range is ignored whenever a filter is
		/// set.
		/// </summary>
		private void process(int[] col1, char[] col2, double[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Char[] col2, Double[] res, int count) { }
		/// <summary>
		/// Int32 and Char inputs with Single results; a zero result length leaves the result column
		/// untouched.
		/// </summary>
		private void process(int[] col1, char[] col2, float[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Char[] col2, Single[] res, int count) { }
		/// <summary>
		/// Int32 and Char inputs with Decimal results; reads and batching match the overloads
		/// above.
		/// </summary>
		private void process(int[] col1, char[] col2, decimal[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Char[] col2, Decimal[] res, int count) { }
		/// <summary>
		/// Int32 and Double inputs with Int64 results; from here on the right column holds Double
		/// values, read with the same offset and filter rules.
		/// </summary>
		private void process(int[] col1, double[] col2, long[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Double[] col2, Int64[] res, int count) { }
		/// <summary>
		/// Int32 and Double inputs with Int32 results; each batch is at most 100,000 values.
		/// </summary>
		private void process(int[] col1, double[] col2, int[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Double[] col2, Int32[] res, int count) { }
		/// <summary>
		/// Int32 and Double inputs with Int16 results; the Int16 Op overload receives the batch
		/// length as count.
		/// </summary>
		private void process(int[] col1, double[] col2, short[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Double[] col2, Int16[] res, int count) { }
		/// <summary>
		/// Int32 and Double inputs with SByte results; reads and batching match the overloads
		/// above.
		/// </summary>
		private void process(int[] col1, double[] col2, sbyte[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Double[] col2, SByte[] res, int count) { }
		/// <summary>
		/// Int32 and Double inputs with Byte results; only the first batchCount entries of res
		/// reach the result column.
		/// </summary>
		private void process(int[] col1, double[] col2, byte[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Double[] col2, Byte[] res, int count) { }
		/// <summary>
		/// Int32 and Double inputs with Char results; each column chooses a run read or an oid read
		/// on its own.
		/// </summary>
		private void process(int[] col1, double[] col2, char[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Double[] col2, Char[] res, int count) { }
		/// <summary>
		/// Int32 and Double inputs with Double results; reads, offsets and batching follow the
		/// first overload.
		/// </summary>
		private void process(int[] col1, double[] col2, double[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Double[] col2, Double[] res, int count) { }
		/// <summary>
		/// Int32 and Double inputs with Single results; the buffers are reused across batches.
		/// </summary>
		private void process(int[] col1, double[] col2, float[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Double[] col2, Single[] res, int count) { }
		/// <summary>
		/// Int32 and Double inputs with Decimal results; results are written by output position,
		/// not source row.
		/// </summary>
		private void process(int[] col1, double[] col2, decimal[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Double[] col2, Decimal[] res, int count) { }
		/// <summary>
		/// Int32 and Single inputs with Int64 results; from here on the right column holds Single
		/// values, read with the same offset and filter rules.
		/// </summary>
		private void process(int[] col1, float[] col2, long[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Single[] col2, Int64[] res, int count) { }
		/// <summary>
		/// Int32 and Single inputs with Int32 results; reads and batching match the overloads
		/// above.
		/// </summary>
		private void process(int[] col1, float[] col2, int[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Single[] col2, Int32[] res, int count) { }
		/// <summary>
		/// Int32 and Single inputs with Int16 results; the last batch may be shorter than 100,000.
		/// </summary>
		private void process(int[] col1, float[] col2, short[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Single[] col2, Int16[] res, int count) { }
		/// <summary>
		/// Int32 and Single inputs with SByte results; the range is ignored whenever a filter is
		/// set.
		/// </summary>
		private void process(int[] col1, float[] col2, sbyte[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Single[] col2, SByte[] res, int count) { }
		/// <summary>
		/// Int32 and Single inputs with Byte results; reads, offsets and batching follow the first
		/// overload.
		/// </summary>
		private void process(int[] col1, float[] col2, byte[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Single[] col2, Byte[] res, int count) { }
		/// <summary>
		/// Int32 and Single inputs with Char results; reads and batching match the overloads above.
		/// </summary>
		private void process(int[] col1, float[] col2, char[] res)
		{
			// if there is an OID filter, we use it to retrieve values and ranges are ignored				
			// or the count of values on the column is the same as the count of indexes in filter 
			// just read all values without considering ranges and filters
			// the most common scenario
			// we also check for case where both columns are not part of any oid range
			var useOIDFilter = _filterOids != null;
			var offset2 = useOIDFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var offset1 = useOIDFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			var bothSourcesFull = !useOIDFilter || _columns[0].Count == _filterOids.Count;
			var bothComplete = !useOIDFilter || _columns[1].Count == _filterOids.Count;

			for (var outPos = 0L; outPos < _resLength; )
			{
				Int32 batchCount = (Int32)Math.Min(_resLength - outPos, 100000L);

				if (bothSourcesFull)
					_columns[0].ReadArray(outPos + offset2, col1, batchCount);
				else
					_columns[0].ReadArray(_filterOids, outPos, col1, batchCount);

				if (bothComplete)
					_columns[1].ReadArray(outPos + offset1, col2, batchCount);
				else
					_columns[1].ReadArray(_filterOids, outPos, col2, batchCount);

				Op(col1, col2, res, batchCount);

				_resultColumn.WriteArray(outPos, res, batchCount);

				outPos += batchCount;
			}
		}
		internal virtual void Op(Int32[] col1, Single[] col2, Char[] res, int count) { }
	}
}
