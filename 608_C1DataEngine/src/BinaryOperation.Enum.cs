/*
 * BinaryOperation.cs
 */
using System;
using System.Linq;

namespace C1.DataEngine
{
	internal partial class BinaryOperation : BaseOperation
	{
		#region Template Implementation
		
		 //*EnumTemplate                                                                                         #*
		 
		 private void process(double[]/*#T#*/ col1, decimal[]/*#T#*/ col2, long[]/*#T#*/ res)
		 {
			// Rows come from a filter list when _filterOids is set, and from a contiguous span of
			// _range when it is null. The other settings below depend on this flag.
			bool withFilter = _filterOids != null;
			// Without a filter, a column whose Count differs from _range.Length is read from
			// _range.StartPosition onward. For example, with StartPosition 500, range Length 1000
			// and a column of 5000 rows, the first chunk reads from row 500. A column whose Count
			// equals the range length starts at 0. With a filter, the offset is always 0.
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			// Same offset rule for the second input column. It is computed separately, so one
			// operand can be range-sized while the other spans the whole source.
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			// With no filter, `||` short-circuits, so `_filterOids.Count` is never touched when
			// the list is null. With a filter, a column whose Count equals the filter count is
			// read straight from position i. Any other column goes through the oid-based ReadArray
			// overload.
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			// Decided independently for column 2, so a filtered read and a direct read can be
			// mixed within one call.
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			// Works in chunks until `_resLength` rows are written or `_cancelled` is seen. The
			// flag is checked only before each chunk, so a cancel leaves the chunks already
			// written in `_resultColumn`. When `_resLength` is 0, nothing is read or written.
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				// Caps each chunk at 100000 rows. The cast to int cannot overflow because the
				// value never exceeds that cap. For `_resLength` 250000, the chunks are 100000,
				// 100000 and 50000 at i = 0, 100000 and 200000. The caller's col1, col2 and res
				// buffers must hold at least min(_resLength, 100000) items.
				int count = (int)Math.Min(_resLength - i, 100000L);
				// The direct read adds the offset to i, so chunk positions in the source line up
				// with result positions i.
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				// The oid-based read takes i as a position in the filter list, not a row number.
				// Both columns therefore stay aligned with the same filtered rows.
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				// Only the first count entries of each buffer are valid. On the last, shorter
				// chunk the entries past count still hold data from the previous chunk, so Op must
				// use count rather than the array length.
				Op(col1, col2, res, count);
				// The result column is always written at i, with no offset. The output is
				// therefore dense from 0 to `_resLength` regardless of where the inputs were read.
				_resultColumn.WriteArray(i, res, count);
				// The counter advances only after the write. A cancel seen at the loop test never
				// leaves a chunk half written.
				i += count;
			}
		}

		/// <summary>
		/// Base hook for double and decimal inputs producing long results. It returns at once, so
		/// res keeps whatever it held. A derived operation overrides the overload that matches its
		/// column types, and process picks it by the static array types.
		/// </summary>
		internal virtual void Op(double[]/*#T#*/ col1, decimal[]/*#T#*/ col2, long[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Same chunked loop for double and decimal inputs writing int results. The offset, filter
		 /// and cancellation rules are unchanged, and `_resultColumn` must accept int arrays.
		 /// </summary>
		 private void process(double[]/*#T#*/ col1, decimal[]/*#T#*/ col2, int[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Default for the int result type writes nothing into res. Chunks of whatever the buffer
		/// contains are still passed to WriteArray.
		/// </summary>
		internal virtual void Op(double[]/*#T#*/ col1, decimal[]/*#T#*/ col2, int[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Double and decimal inputs with a short result. A short buffer can hold the full
		 /// 100000-entry chunk, because the chunk size limits entries, not values.
		 /// </summary>
		 private void process(double[]/*#T#*/ col1, decimal[]/*#T#*/ col2, short[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Overridden hook for short results. Any narrowing from double or decimal to short is left
		/// entirely to the override.
		/// </summary>
		internal virtual void Op(double[]/*#T#*/ col1, decimal[]/*#T#*/ col2, short[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Double and decimal inputs writing sbyte results, read chunk by chunk with the shared
		 /// offset rules.
		 /// </summary>
		 private void process(double[]/*#T#*/ col1, decimal[]/*#T#*/ col2, sbyte[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// No-op default for the sbyte result. An override must fill res[0] to res[count - 1] for
		/// every chunk.
		/// </summary>
		internal virtual void Op(double[]/*#T#*/ col1, decimal[]/*#T#*/ col2, sbyte[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Byte result variant. As in the others, a column already sized to the filter list is
		 /// read directly at i instead of through the oid list.
		 /// </summary>
		 private void process(double[]/*#T#*/ col1, decimal[]/*#T#*/ col2, byte[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Hook for the byte result. It gets count rather than array lengths because the buffers
		/// are reused across chunks.
		/// </summary>
		internal virtual void Op(double[]/*#T#*/ col1, decimal[]/*#T#*/ col2, byte[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Char result variant for double and decimal inputs. The loop writes each chunk before
		 /// reading the next, so the buffers can be reused.
		 /// </summary>
		 private void process(double[]/*#T#*/ col1, decimal[]/*#T#*/ col2, char[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Default char hook, which leaves res untouched.
		/// </summary>
		internal virtual void Op(double[]/*#T#*/ col1, decimal[]/*#T#*/ col2, char[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Double result variant. The decimal operand is read into its own buffer alongside the
		 /// double one, with both positioned by the same i.
		 /// </summary>
		 private void process(double[]/*#T#*/ col1, decimal[]/*#T#*/ col2, double[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Override point for double results. Any conversion of the decimal operand happens inside
		/// the override.
		/// </summary>
		internal virtual void Op(double[]/*#T#*/ col1, decimal[]/*#T#*/ col2, double[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float result variant for double and decimal inputs. For example, with `_resLength`
		 /// 100001, two chunks are produced, of 100000 and 1 rows.
		 /// </summary>
		 private void process(double[]/*#T#*/ col1, decimal[]/*#T#*/ col2, float[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Float hook, called once per chunk with count between 1 and 100000.
		/// </summary>
		internal virtual void Op(double[]/*#T#*/ col1, decimal[]/*#T#*/ col2, float[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Decimal result variant. It differs from the others only in the res buffer type and the
		 /// Op overload it selects.
		 /// </summary>
		 private void process(double[]/*#T#*/ col1, decimal[]/*#T#*/ col2, decimal[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Decimal result hook for double and decimal inputs. It is a no-op unless overridden.
		/// </summary>
		internal virtual void Op(double[]/*#T#*/ col1, decimal[]/*#T#*/ col2, decimal[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// First group with a float first column and a long second column, here writing long
		 /// results. Offsets are still computed per column from each column's own Count.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, long[]/*#T#*/ col2, long[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Hook for float and long inputs with a long result. It must read only the first count
		/// entries of col1 and col2.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, long[]/*#T#*/ col2, long[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and long inputs, int result. With a filter, a column whose Count differs from the
		 /// filter list is fetched through the oid list at list position i.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, long[]/*#T#*/ col2, int[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Default for float, long and int, which writes nothing.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, long[]/*#T#*/ col2, int[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and long inputs, short result, following the same chunk-and-write sequence.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, long[]/*#T#*/ col2, short[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Short result hook for float and long inputs.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, long[]/*#T#*/ col2, short[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and long inputs, sbyte result. If `_cancelled` becomes true mid-run, later chunks
		 /// of the result are never written.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, long[]/*#T#*/ col2, sbyte[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Sbyte hook for float and long inputs. Range handling for the narrow type is up to the
		/// override.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, long[]/*#T#*/ col2, sbyte[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and long inputs, byte result. Without a filter and with a column sized exactly to
		 /// `_range.Length`, reading starts at row 0 of that column.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, long[]/*#T#*/ col2, byte[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Byte hook for float and long inputs.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, long[]/*#T#*/ col2, byte[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and long inputs, char result, using the same two independent per-column read
		 /// modes.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, long[]/*#T#*/ col2, char[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Char hook for float and long inputs. It returns without touching res by default.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, long[]/*#T#*/ col2, char[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and long inputs, double result. Result positions always start at 0, whatever the
		 /// input offsets are.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, long[]/*#T#*/ col2, double[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Double hook for float and long inputs.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, long[]/*#T#*/ col2, double[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and long inputs, float result. The buffers passed in must be at least as long as
		 /// the first chunk.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, long[]/*#T#*/ col2, float[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Float result hook for float and long inputs.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, long[]/*#T#*/ col2, float[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and long inputs, decimal result. This is the last combination with a long second
		 /// operand.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, long[]/*#T#*/ col2, decimal[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Decimal hook for float and long inputs, to be overridden by operations that produce
		/// decimals.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, long[]/*#T#*/ col2, decimal[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float first column with an int second column, writing long results, chunked at 100000
		 /// rows as before.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, int[]/*#T#*/ col2, long[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Long hook for float and int inputs.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, int[]/*#T#*/ col2, long[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and int inputs, int result. Both columns are read for every chunk, even when one
		 /// of them reads sequentially and the other through the filter.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, int[]/*#T#*/ col2, int[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Int hook for float and int inputs. It is a no-op unless overridden.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, int[]/*#T#*/ col2, int[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and int inputs, short result. With `_resLength` 0, the buffers are never read and
		 /// `_resultColumn` receives no writes.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, int[]/*#T#*/ col2, short[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Short hook for float and int inputs.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, int[]/*#T#*/ col2, short[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and int inputs, sbyte result, with the same offset and filter rules.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, int[]/*#T#*/ col2, sbyte[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Sbyte hook for float and int inputs.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, int[]/*#T#*/ col2, sbyte[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and int inputs, byte result. A column counted exactly as the filter list is
		 /// treated as already filtered and read at i.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, int[]/*#T#*/ col2, byte[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Byte hook for float and int inputs.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, int[]/*#T#*/ col2, byte[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and int inputs, char result.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, int[]/*#T#*/ col2, char[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Char hook for float and int inputs. Only the first count entries are later written out.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, int[]/*#T#*/ col2, char[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and int inputs, double result. Offsets apply only when there is no filter.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, int[]/*#T#*/ col2, double[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Double hook for float and int inputs.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, int[]/*#T#*/ col2, double[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and int inputs, float result. A cancel is noticed only between chunks of up to
		 /// 100000 rows.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, int[]/*#T#*/ col2, float[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Float hook for float and int inputs.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, int[]/*#T#*/ col2, float[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and int inputs, decimal result.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, int[]/*#T#*/ col2, decimal[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Decimal hook for float and int inputs.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, int[]/*#T#*/ col2, decimal[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float first column with a short second column, writing long results. The per-column
		 /// offset lets a short column sized to the range be paired with a full-length float
		 /// column.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, short[]/*#T#*/ col2, long[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Long hook for float and short inputs.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, short[]/*#T#*/ col2, long[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and short inputs, int result.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, short[]/*#T#*/ col2, int[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Int hook for float and short inputs.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, short[]/*#T#*/ col2, int[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and short inputs, short result. The same short buffer type is used for the second
		 /// operand and for res, but they are separate arrays passed in by the caller.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, short[]/*#T#*/ col2, short[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Short hook for float and short inputs.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, short[]/*#T#*/ col2, short[]/*#T#*/ res, int count) { return; }
		 
		 /// <summary>
		 /// Float and short inputs, sbyte result. It uses the same chunk loop, so the final partial
		 /// chunk carries fewer than 100000 valid entries.
		 /// </summary>
		 private void process(float[]/*#T#*/ col1, short[]/*#T#*/ col2, sbyte[]/*#T#*/ res)
		 {
			bool withFilter = _filterOids != null;
			long offset1 = !withFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !withFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool readColumn1Sequential = !withFilter || _columns[0].Count == _filterOids.Count;
			bool readColumn2Sequential = !withFilter || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength && !_cancelled; )
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (readColumn1Sequential)
					_columns[0].ReadArray(i + offset1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (readColumn2Sequential)
					_columns[1].ReadArray(i + offset2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Sbyte hook for float and short inputs. Like every overload here, it does nothing unless
		/// a derived operation overrides it.
		/// </summary>
		internal virtual void Op(float[]/*#T#*/ col1, short[]/*#T#*/ col2, sbyte[]/*#T#*/ res, int count) { return; }
		#endregion
	}
}
