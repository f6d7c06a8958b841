/*
 * Runs a two-column operation in blocks for several pairings of an int16 or sbyte left column with
 * a double, single, decimal or int64 right column, one overload per result element type. Each
 * process overload first decides, per input column, whether to read rows by position (optionally
 * shifted by the range start) or gather them through the shared _filterOids list. It then loops:
 * it reads up to 100000 rows of both columns into the caller's buffers, hands them to the matching
 * Op overload, and writes the filled result buffer to _resultColumn at the same row index. The Op
 * overloads have empty bodies, so derived operations supply the arithmetic. _resLength fixes how
 * many result rows are produced, and the shared _cancelled flag is read only between blocks.
 */
using System;

namespace C1.DataEngine
{
	internal partial class BinaryOperation : BaseOperation
	{
		/////////////////////////////////////////////////////////////
		//////        Op(int16 col1, double col2, int res)        ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, double[] col2, int[] res)
		{
			// Filtering is on whenever _filterOids is non-null; result rows then correspond
			// one-to-one with entries of that list rather than with a contiguous run of source
			// rows.
			bool filtered = _filterOids != null;
			// Without a filter, a first column whose Count differs from _range.Length is addressed
			// from _range.StartPosition, while one whose Count equals _range.Length is taken to
			// hold only the range and is read from 0. Example: Count 1,000,000, StartPosition 500
			// and Length 2000 give offset 500; Count 2000 gives 0. With a filter the offset is
			// always 0.
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			// Computed separately from the first column's offset, so a full-length left column and
			// a range-sized right column each get their own starting point.
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			// The || short-circuits, so _filterOids.Count is read only when the list exists. True
			// selects the positional read below; with a filter that happens only when the column's
			// Count already equals the number of oids, meaning the column holds exactly the
			// filtered rows.
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			// Index of the next result row. It is kept as long to match _resLength and the
			// positions passed to ReadArray.
			long i = 0;
			// Cancellation is sampled only here, before each block, so a block already started is
			// read, computed and written in full before the loop exits. Rows past the last written
			// block are left as they were, and a _resLength of 0 skips the loop entirely.
			while (i < _resLength && !_cancelled)
			{
				// Caps each pass at 100000 rows. Example: _resLength 250000 gives blocks of
				// 100000, 100000 and 50000. The int cast cannot overflow because the value never
				// exceeds 100000. col1, col2 and res are reused for every block, so each needs
				// room for a full block.
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				// True reads blockSize consecutive rows starting at i + dataOffset0; false gathers
				// the rows whose oids sit at positions i through i + blockSize - 1 of _filterOids.
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				// The same choice is made for the second column with its own flag, so one column
				// may be gathered while the other is read by position.
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// Both inputs for this block are loaded before Op runs. Op receives blockSize as
				// count, and on the final short block, buffer entries past count may still hold
				// values from the previous block and must not be used.
				Op(col1, col2, res, blockSize);
				// Written at i, the same index used for reading, so result row k lines up with
				// input row k. Moving this call before Op or skipping it would write stale or
				// missing results.
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// The base body does nothing, so res keeps whatever it held and process writes that out. A
		/// derived operation that supports int16 and double inputs with an int result overrides
		/// this overload.
		/// </summary>
		internal virtual void Op(short[] col1, double[] col2, int[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////       Op(int16 col1, double col2, int16 res)       ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, double[] col2, short[] res)
		{
			bool filtered = _filterOids != null;
			// With a filter present, the first condition is false, so both offsets are 0 and
			// positional reads start at i itself.
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			// Example with a filter of 300 oids: a column with Count 300 reads rows i onward
			// directly, while a column with Count 10,000 is gathered through the oid list.
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// _resLength 100000 fits in one block; 100001 needs a second block of one row.
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// The loop converts nothing, so any rounding or range handling on the way to int16
				// results happens inside the overriding Op.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Empty here: without an override for int16 results from int16 and double inputs, res
		/// reaches the result column unchanged.
		/// </summary>
		internal virtual void Op(short[] col1, double[] col2, short[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////       Op(int16 col1, double col2, sbyte res)       ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, double[] col2, sbyte[] res)
		{
			// This loop matches the other process overloads line for line. Only the three buffer
			// element types differ, and those types select both this overload and the Op it calls.
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			// Because the flag is rechecked on every pass, a cancel raised mid-block stops the
			// work after that block's write, and earlier blocks remain in _resultColumn.
			while (i < _resLength && !_cancelled)
			{
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// sbyte results span -128 to 127, and how the int16 and double inputs are brought
				// into that span is decided entirely by the override.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Base version leaves the sbyte buffer untouched; an override must fill the first count
		/// entries.
		/// </summary>
		internal virtual void Op(short[] col1, double[] col2, sbyte[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////        Op(int16 col1, double col2, byte res)       ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, double[] col2, byte[] res)
		{
			bool filtered = _filterOids != null;
			// When the range starts at position 0, both branches yield offset 0, so a range
			// beginning at the column's first row reads the same either way.
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			// Each iteration advances by exactly the rows it wrote, so the loop ends with i equal
			// to _resLength unless cancelled.
			while (i < _resLength && !_cancelled)
			{
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// byte results cover 0 to 255; any conversion from the int16 and double inputs
				// happens only inside the override.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// No work in the base class; derived operations override this for byte output.
		/// </summary>
		internal virtual void Op(short[] col1, double[] col2, byte[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////       Op(int16 col1, double col2, char res)        ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, double[] col2, char[] res)
		{
			bool filtered = _filterOids != null;
			// If this column was already trimmed to the range, reading it from StartPosition would
			// skip rows. Comparing Count with _range.Length first prevents that.
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// The last block carries the remainder: _resLength 100050 ends with a 50-row block
				// at i = 100000.
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// char results are 16-bit code units; whatever the override stores in them is
				// written as is.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Empty default for char output from int16 and double inputs.
		/// </summary>
		internal virtual void Op(short[] col1, double[] col2, char[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////       Op(int16 col1, double col2, double res)      ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, double[] col2, double[] res)
		{
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			// Example: a full left column beside a right column trimmed to the range gives
			// dataOffset0 = StartPosition and dataOffset1 = 0, yet both reads refer to the same
			// logical row i.
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// Keeping blocks at most 100000 rows bounds buffer size no matter how large
				// _resLength is.
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// Every int16 value converts to double exactly; the operation itself is the
				// override's.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Base Op for double output does nothing; the override must fill res[0] through res[count
		/// - 1].
		/// </summary>
		internal virtual void Op(short[] col1, double[] col2, double[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////       Op(int16 col1, double col2, single res)      ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, double[] col2, float[] res)
		{
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			// A filtered column whose Count does not match the oid count is treated as holding
			// source rows, so each oid is used to pick rows out of it.
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			// A negative or zero _resLength also produces no reads and no writes.
			while (i < _resLength && !_cancelled)
			{
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// single results are written to _resultColumn exactly as the override leaves them.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Empty default for single output from int16 and double inputs.
		/// </summary>
		internal virtual void Op(short[] col1, double[] col2, float[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////      Op(int16 col1, double col2, decimal res)      ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, double[] col2, decimal[] res)
		{
			bool filtered = _filterOids != null;
			// Offsets are fixed once before the loop and added to i on every block, so they must
			// not change while processing runs.
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// A decimal is 16 bytes, so a full 100000-row res block takes about 1.6 MB, and
				// the double col2 block about 800 KB.
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// Decimal results come from the override; the loop only moves them between the
				// buffer and the result column.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Base version for decimal output performs no computation.
		/// </summary>
		internal virtual void Op(short[] col1, double[] col2, decimal[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////         Op(int16 col1, single col2, int64 res)      ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, float[] col2, long[] res)
		{
			// The right column now holds single values; the filter and offset rules are unchanged
			// from the double overloads.
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// For _resLength 300000 the loop runs three full blocks starting at i = 0, 100000
				// and 200000.
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// int64 results can hold any value formed from the int16 input, but what is stored
				// is up to the override.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Empty default; int64 output from int16 and single inputs needs a derived override.
		/// </summary>
		internal virtual void Op(short[] col1, float[] col2, long[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////         Op(int16 col1, single col2, int res)        ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, float[] col2, int[] res)
		{
			bool filtered = _filterOids != null;
			// With no filter and a range-local first column, row i of the result reads row i of
			// that column with no shift.
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// Because of the Math.Min cap, ReadArray and WriteArray are never asked for more
				// rows than remain.
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// Op returns nothing; its only effect on the output is through the res buffer.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Empty in the base class; int results from int16 and single inputs need an override.
		/// </summary>
		internal virtual void Op(short[] col1, float[] col2, int[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////       Op(int16 col1, single col2, int16 res)       ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, float[] col2, short[] res)
		{
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			// When filtering, the decision depends only on Count, not on content: any column whose
			// length equals the oid count is read positionally.
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// At most 100000 elements of each buffer are touched per pass.
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// int16 results from a single input depend wholly on the override's conversion.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// No-op default for int16 output from int16 and single inputs.
		/// </summary>
		internal virtual void Op(short[] col1, float[] col2, short[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////       Op(int16 col1, single col2, sbyte res)       ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, float[] col2, sbyte[] res)
		{
			bool filtered = _filterOids != null;
			// A range that starts at 0 and covers the whole column gives offset 0 whichever way
			// Count compares.
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// A final block of fewer than 100000 rows still uses the same buffers.
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// Narrowing single values to sbyte is the override's job; the loop passes values
				// through unchanged.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Base method for sbyte output does nothing.
		/// </summary>
		internal virtual void Op(short[] col1, float[] col2, sbyte[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////        Op(int16 col1, single col2, byte res)       ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, float[] col2, byte[] res)
		{
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			// The gather path is chosen per column, so a filtered left column and an
			// already-filtered right column can be mixed.
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// byte results from int16 and single inputs are computed only in the override.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Empty default for byte output.
		/// </summary>
		internal virtual void Op(short[] col1, float[] col2, byte[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////       Op(int16 col1, single col2, char res)        ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, float[] col2, char[] res)
		{
			bool filtered = _filterOids != null;
			// An unfiltered first column with exactly _range.Length rows reads from 0, whatever
			// the value of _range.StartPosition.
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// Each char written is a 16-bit code unit produced by the override.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// No computation in the base class for char output.
		/// </summary>
		internal virtual void Op(short[] col1, float[] col2, char[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////       Op(int16 col1, single col2, double res)      ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, float[] col2, double[] res)
		{
			bool filtered = _filterOids != null;
			// Both offsets use the same _range, so when both columns are full-length they are
			// shifted by the same amount.
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// Every single and int16 value widens to double exactly; the operation itself is
				// the override's.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Empty default for double output from int16 and single inputs.
		/// </summary>
		internal virtual void Op(short[] col1, float[] col2, double[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////       Op(int16 col1, single col2, single res)      ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, float[] col2, float[] res)
		{
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			// Flag true means the read at i + dataOffset0; with a filter, that offset is 0.
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// A single-to-single result is written exactly as the override leaves it in res.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Base version does nothing for single output.
		/// </summary>
		internal virtual void Op(short[] col1, float[] col2, float[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////      Op(int16 col1, single col2, decimal res)      ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, float[] col2, decimal[] res)
		{
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// Each block moves up to 100000 decimals of 16 bytes each through res.
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// Decimal results from int16 and single inputs are produced only by the override.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Empty default for decimal output.
		/// </summary>
		internal virtual void Op(short[] col1, float[] col2, decimal[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////      Op(int16 col1, decimal col2, int64 res)      ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, decimal[] col2, long[] res)
		{
			bool filtered = _filterOids != null;
			// The right column now holds decimal values; each element occupies 16 bytes, so col2
			// is the largest input buffer in this group.
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// With _resLength 1 the loop runs once with a block of one row.
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// Conversion from decimal to int64 results is left entirely to the override.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Empty default for int64 output from int16 and decimal inputs.
		/// </summary>
		internal virtual void Op(short[] col1, decimal[] col2, long[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////        Op(int16 col1, decimal col2, int res)       ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, decimal[] col2, int[] res)
		{
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			// Computed independently of dataOffset0; the two can differ when only one column was
			// trimmed to the range.
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// int results from decimal inputs depend on the override's conversion.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// No-op in the base class.
		/// </summary>
		internal virtual void Op(short[] col1, decimal[] col2, int[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////       Op(int16 col1, decimal col2, int16 res)      ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, decimal[] col2, short[] res)
		{
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			// Short-circuiting keeps the null list untouched on the unfiltered path.
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// int16 results from decimal inputs are produced only inside the override.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Empty default for int16 output.
		/// </summary>
		internal virtual void Op(short[] col1, decimal[] col2, short[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////       Op(int16 col1, decimal col2, sbyte res)      ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, decimal[] col2, sbyte[] res)
		{
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// sbyte results from decimal inputs rely entirely on how the override narrows
				// them.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Base method for sbyte output does nothing.
		/// </summary>
		internal virtual void Op(short[] col1, decimal[] col2, sbyte[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////        Op(int16 col1, decimal col2, byte res)      ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, decimal[] col2, byte[] res)
		{
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// A full 100000-row block of decimals in col2 takes about 1.6 MB.
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// byte results from decimal inputs are computed only in the override.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Empty default for byte output.
		/// </summary>
		internal virtual void Op(short[] col1, decimal[] col2, byte[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////       Op(int16 col1, decimal col2, char res)       ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, decimal[] col2, char[] res)
		{
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				// The right column uses its own flag, so a decimal column already filtered is read
				// positionally even when the int16 column is gathered.
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// The char values written are whatever the override stores.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// No work in the base class for char output.
		/// </summary>
		internal virtual void Op(short[] col1, decimal[] col2, char[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////      Op(int16 col1, decimal col2, double res)      ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, decimal[] col2, double[] res)
		{
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// double results from decimal inputs are whatever the override computes.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Empty default for double output from int16 and decimal inputs.
		/// </summary>
		internal virtual void Op(short[] col1, decimal[] col2, double[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////      Op(int16 col1, decimal col2, single res)      ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, decimal[] col2, float[] res)
		{
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// Only the first count entries of res are meaningful for this block.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Base method for single output does nothing.
		/// </summary>
		internal virtual void Op(short[] col1, decimal[] col2, float[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////     Op(int16 col1, decimal col2, decimal res)     ///
		/////////////////////////////////////////////////////////////
		private void process(short[] col1, decimal[] col2, decimal[] res)
		{
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// With decimal inputs and a decimal result, two 16-byte buffers of up to 100000
				// entries each are filled per block.
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// decimal results are written to _resultColumn as the override leaves them.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Empty default for decimal output from int16 and decimal inputs.
		/// </summary>
		internal virtual void Op(short[] col1, decimal[] col2, decimal[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////         Op(sbyte col1, int64 col2, int64 res)       ///
		/////////////////////////////////////////////////////////////
		private void process(sbyte[] col1, long[] col2, long[] res)
		{
			// The left column now holds sbyte values and the right holds int64; reading, filtering
			// and offsets follow the same rules as above.
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// i stays long, so block start positions beyond int range can still be passed to
				// ReadArray and WriteArray.
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// How the sbyte and int64 inputs combine into int64 results is defined by the
				// override.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Empty default for int64 output from sbyte and int64 inputs.
		/// </summary>
		internal virtual void Op(sbyte[] col1, long[] col2, long[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////             Op(sbyte col1, int64 col2, int res)     ///
		/////////////////////////////////////////////////////////////
		private void process(sbyte[] col1, long[] col2, int[] res)
		{
			bool filtered = _filterOids != null;
			// Unfiltered, an sbyte column longer or shorter than the range is shifted by
			// StartPosition.
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// int64 inputs can exceed the int range; how results are brought into int is up to
				// the override.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// No-op in the base class.
		/// </summary>
		internal virtual void Op(sbyte[] col1, long[] col2, int[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////           Op(sbyte col1, int64 col2, int16 res)       ///
		/////////////////////////////////////////////////////////////
		private void process(sbyte[] col1, long[] col2, short[] res)
		{
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			// With a filter, a column is gathered unless its Count equals the number of oids.
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// int16 results from sbyte and int64 inputs come only from the override.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Empty default for int16 output.
		/// </summary>
		internal virtual void Op(sbyte[] col1, long[] col2, short[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////         Op(sbyte col1, int64 col2, sbyte res)       ///
		/////////////////////////////////////////////////////////////
		private void process(sbyte[] col1, long[] col2, sbyte[] res)
		{
			bool filtered = _filterOids != null;
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// Block size is recomputed every pass from the rows still remaining.
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// sbyte results hold -128 to 127; values from the int64 input need narrowing,
				// which is the override's job.
				Op(col1, col2, res, blockSize);
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Base version for sbyte output does nothing.
		/// </summary>
		internal virtual void Op(sbyte[] col1, long[] col2, sbyte[] res, int count)
		{
		}

		/////////////////////////////////////////////////////////////
		//////        Op(sbyte col1, int64 col2, byte res)        ///
		/////////////////////////////////////////////////////////////
		private void process(sbyte[] col1, long[] col2, byte[] res)
		{
			bool filtered = _filterOids != null;
			// A first column already cut to the range is read from 0, and a longer one from
			// StartPosition.
			long dataOffset0 = !filtered && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long dataOffset1 = !filtered && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool filter0 = !filtered || _columns[0].Count == _filterOids.Count;
			bool filter1 = !filtered || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int blockSize = (int)Math.Min(_resLength - i, 100000);
				if(filter0)
					_columns[0].ReadArray(i + dataOffset0, col1, blockSize);
				else
					_columns[0].ReadArray(_filterOids, i, col1, blockSize);
				if(filter1)
					_columns[1].ReadArray(i + dataOffset1, col2, blockSize);
				else
					_columns[1].ReadArray(_filterOids, i, col2, blockSize);
				// byte results, 0 to 255, from sbyte and int64 inputs are produced only in the
				// override.
				Op(col1, col2, res, blockSize);
				// Written at i to keep result rows aligned with the rows read in this pass.
				_resultColumn.WriteArray(i, res, blockSize);
				i += blockSize;
			}
		}


		/// <summary>
		/// Empty default for byte output from sbyte and int64 inputs; without an override, res
		/// reaches the result column unchanged.
		/// </summary>
		internal virtual void Op(sbyte[] col1, long[] col2, byte[] res, int count)
		{
		}
	}
}
