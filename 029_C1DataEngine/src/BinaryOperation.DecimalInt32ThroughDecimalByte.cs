/*
 * Computes a two-operand operation over columns, one slice at a time. Each private process
 * overload reads matching slices of _columns[0] and _columns[1] into the decimal and integer
 * buffers it is given. It hands those buffers to the virtual Op overload with the same element
 * types, then writes the filled result buffer to _resultColumn at the same position. Slices hold
 * at most 100000 rows, so the buffers are reused across passes. Each operand reads either a
 * straight run of positions, shifted by the range start when the column is larger than the range,
 * or indexed positions through _filterOids when a filter is set and the column is not already
 * filter-sized. The Op bodies here are empty, so the results come from a class that overrides the
 * overload matching the buffer types.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Derives from BaseOperation. The process methods read _columns, _filterOids, _range,
	/// _resLength and _resultColumn, none of which is declared in this class body. Every pair shown
	/// takes a decimal left operand, with an int, short, sbyte or byte right operand.
	/// </summary>
	internal class BinaryOperation : BaseOperation
	{
		/// <summary>
		/// Decimal by int into short results. col1, col2 and res are scratch buffers reused on
		/// every pass. Each pass fills and consumes only the first chunk elements, at most 100000.
		/// </summary>
		void process(decimal[] col1, int[] col2, short[] res)
		{
			// A non-null _filterOids switches on filtered mode. That mode decides both the base
			// offsets and which read path each operand takes.
			bool filtered = _filterOids != null;
			// Start offset for the first operand. It is zero when filtering, or when the column
			// holds exactly as many rows as the range; otherwise it is the range start. Example:
			// with range start 500 and length 1000, a 10000-row column is read from 500 and a
			// 1000-row column from 0.
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			// The same rule is applied to the second operand on its own, so one column may be
			// range-sized while the other spans the whole table.
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			// The short-circuit keeps _filterOids.Count from being read when the filter is null. A
			// filtered column whose count equals the filter count already holds only the selected
			// rows, so it is read straight through. Example: with 300 oids, a 300-row column reads
			// sequentially, while a 10000-row column reads through the oids.
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			// i counts result positions already written and advances by chunk inside the body.
			// When _resLength is zero or negative, nothing is read or written.
			for (long i = 0; i < _resLength; )
			{
				// Slices are capped at 100000 rows, which also keeps the int cast lossless.
				// Example: _resLength 250000 gives slices of 100000, 100000 and 50000, starting at
				// i = 0, 100000 and 200000.
				int chunk = (int)Math.Min(_resLength - i, 100000);
				// The straight path starts at i + base1. In filtered mode base1 is zero, so a
				// filter-sized column is read from i.
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				// The second operand picks its path independently of the first. The indexed read
				// passes the oid list along with the current result position i.
				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				// Op runs after both buffers hold this slice and before the write, and it computes
				// chunk results into res.
				Op(col1, col2, res, chunk);
				// Results are written at i with no base offset, so the result column starts at
				// zero whatever the range start or filter.
				_resultColumn.WriteArray(i, res, chunk);
				// Advancing by the actual chunk makes the last, shorter slice end exactly at
				// _resLength.
				i += chunk;
			}
		}
		/// <summary>
		/// Hook for decimal by int into short results. The base body does nothing and leaves res as
		/// it was, so a derived class overrides it to fill res[0..count) from col1 and col2.
		/// </summary>
		internal virtual void Op(decimal[] col1, int[] col2, short[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by int, sbyte results. The loop is the same; the sbyte[] res argument is what
		/// selects the sbyte Op overload inside.
		/// </summary>
		void process(decimal[] col1, int[] col2, sbyte[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// When called from process, count is between 1 and 100000, and only res[0..count) is
		/// written back afterwards.
		/// </summary>
		internal virtual void Op(decimal[] col1, int[] col2, sbyte[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by int, byte results. With _resLength exactly 100000 the loop makes one pass;
		/// with 100001 it makes two, the second covering a single row.
		/// </summary>
		void process(decimal[] col1, int[] col2, byte[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// The base version is empty; an override supplies the byte results for the first count
		/// positions.
		/// </summary>
		internal virtual void Op(decimal[] col1, int[] col2, byte[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by int, char results. Buffer elements past chunk may still hold values from an
		/// earlier, longer slice, but only chunk elements are passed to Op and WriteArray.
		/// </summary>
		void process(decimal[] col1, int[] col2, char[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Char-result hook; its count always equals the chunk that was just read.
		/// </summary>
		internal virtual void Op(decimal[] col1, int[] col2, char[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by int, double results. Unfiltered, both operands read straight from their
		/// offsets. Filtered, a filter-sized operand reads straight while the other reads via
		/// _filterOids.
		/// </summary>
		void process(decimal[] col1, int[] col2, double[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Double-result hook for decimal and int inputs; a subclass overrides it to produce
		/// values.
		/// </summary>
		internal virtual void Op(decimal[] col1, int[] col2, double[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by int, float results. Mixed filtered case: with 200 oids, a 200-row first
		/// column is read from i, and a 5000-row second column is read through the oid list.
		/// </summary>
		void process(decimal[] col1, int[] col2, float[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Float-result hook. Position k of res pairs col1[k] with col2[k], since both were read
		/// for the same i and chunk.
		/// </summary>
		internal virtual void Op(decimal[] col1, int[] col2, float[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by int, decimal results. Unfiltered, when both columns are larger than the
		/// range, result position 0 comes from row _range.StartPosition of each column.
		/// </summary>
		void process(decimal[] col1, int[] col2, decimal[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Decimal-result hook for int right operands; empty unless overridden.
		/// </summary>
		internal virtual void Op(decimal[] col1, int[] col2, decimal[] res, int count)
		{
		}
		/// <summary>
		/// First of the short right-operand group: decimal by short into long results, with the
		/// same read, compute and write order for each slice.
		/// </summary>
		void process(decimal[] col1, short[] col2, long[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Long-result hook for decimal and short inputs. It is called once per slice, for example
		/// three times when _resLength is 250000.
		/// </summary>
		internal virtual void Op(decimal[] col1, short[] col2, long[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by short, int results. Both base values and both full flags are fixed before the
		/// loop, so every slice of one operand uses the same path and offset.
		/// </summary>
		void process(decimal[] col1, short[] col2, int[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Int-result hook for decimal and short inputs.
		/// </summary>
		internal virtual void Op(decimal[] col1, short[] col2, int[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by short, short results. An unfiltered column whose count equals _range.Length
		/// is read from zero, because the count check alone decides it is range-sized.
		/// </summary>
		void process(decimal[] col1, short[] col2, short[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Short-result hook; with no override, res keeps whatever it held before the call.
		/// </summary>
		internal virtual void Op(decimal[] col1, short[] col2, short[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by short, sbyte results. The WriteArray call puts slice number k at result
		/// position k times 100000.
		/// </summary>
		void process(decimal[] col1, short[] col2, sbyte[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Sbyte-result hook for decimal and short inputs.
		/// </summary>
		internal virtual void Op(decimal[] col1, short[] col2, sbyte[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by short, byte results. In filtered mode _range plays no part: both bases are
		/// zero, and positions come from i or from the oid list.
		/// </summary>
		void process(decimal[] col1, short[] col2, byte[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Byte-result hook; count matches the span the two reads just filled.
		/// </summary>
		internal virtual void Op(decimal[] col1, short[] col2, byte[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by short, char results. Each slice is written out before the next reads
		/// overwrite the buffers, which is what lets all three buffers be shared across passes.
		/// </summary>
		void process(decimal[] col1, short[] col2, char[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Char-result hook for decimal and short inputs.
		/// </summary>
		internal virtual void Op(decimal[] col1, short[] col2, char[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by short, double results. Example: range start 2000, length 300000, both columns
		/// 1000000 rows. Slices read from rows 2000, 102000 and 202000 and write to positions 0,
		/// 100000 and 200000.
		/// </summary>
		void process(decimal[] col1, short[] col2, double[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Double-result hook for decimal and short inputs.
		/// </summary>
		internal virtual void Op(decimal[] col1, short[] col2, double[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by short, float results. i and _resLength are long, so result positions past the
		/// int range are reachable; only the per-slice count is an int.
		/// </summary>
		void process(decimal[] col1, short[] col2, float[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Float-result hook for decimal and short inputs.
		/// </summary>
		internal virtual void Op(decimal[] col1, short[] col2, float[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by short, decimal results; last overload of the short right-operand group.
		/// </summary>
		void process(decimal[] col1, short[] col2, decimal[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Decimal-result hook for short right operands.
		/// </summary>
		internal virtual void Op(decimal[] col1, short[] col2, decimal[] res, int count)
		{
		}
		/// <summary>
		/// First of the sbyte right-operand group: decimal by sbyte into long results.
		/// </summary>
		void process(decimal[] col1, sbyte[] col2, long[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Long-result hook for decimal and sbyte inputs.
		/// </summary>
		internal virtual void Op(decimal[] col1, sbyte[] col2, long[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by sbyte, int results. Example: _resLength 1 gives one pass with chunk 1.
		/// </summary>
		void process(decimal[] col1, sbyte[] col2, int[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Int-result hook for decimal and sbyte inputs.
		/// </summary>
		internal virtual void Op(decimal[] col1, sbyte[] col2, int[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by sbyte, short results. Because col2 is sbyte[], the second column's ReadArray
		/// calls bind to the overloads taking that array type.
		/// </summary>
		void process(decimal[] col1, sbyte[] col2, short[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Short-result hook for decimal and sbyte inputs.
		/// </summary>
		internal virtual void Op(decimal[] col1, sbyte[] col2, short[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by sbyte, sbyte results; the right operand and the result share an element type
		/// here.
		/// </summary>
		void process(decimal[] col1, sbyte[] col2, sbyte[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			// full2 is true whenever no filter is set, whatever the second column's length.
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Sbyte-result hook for decimal and sbyte inputs.
		/// </summary>
		internal virtual void Op(decimal[] col1, sbyte[] col2, sbyte[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by sbyte, byte results. An unsigned result buffer is paired with a signed right
		/// operand, and any conversion between them is left to the Op override.
		/// </summary>
		void process(decimal[] col1, sbyte[] col2, byte[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Byte-result hook for decimal and sbyte inputs.
		/// </summary>
		internal virtual void Op(decimal[] col1, sbyte[] col2, byte[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by sbyte, char results. The first operand's path is chosen by full1, which in
		/// filtered mode compares _columns[0].Count to the oid count.
		/// </summary>
		void process(decimal[] col1, sbyte[] col2, char[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Char-result hook for decimal and sbyte inputs.
		/// </summary>
		internal virtual void Op(decimal[] col1, sbyte[] col2, char[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by sbyte, double results. If both columns are filter-sized, both operands read
		/// straight from i and _filterOids is never passed to ReadArray.
		/// </summary>
		void process(decimal[] col1, sbyte[] col2, double[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Double-result hook for decimal and sbyte inputs.
		/// </summary>
		internal virtual void Op(decimal[] col1, sbyte[] col2, double[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by sbyte, float results. If neither column is filter-sized under a filter, both
		/// operands read through _filterOids with the same i.
		/// </summary>
		void process(decimal[] col1, sbyte[] col2, float[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Float-result hook for decimal and sbyte inputs.
		/// </summary>
		internal virtual void Op(decimal[] col1, sbyte[] col2, float[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by sbyte, decimal results; last overload of the sbyte right-operand group.
		/// </summary>
		void process(decimal[] col1, sbyte[] col2, decimal[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Decimal-result hook for sbyte right operands.
		/// </summary>
		internal virtual void Op(decimal[] col1, sbyte[] col2, decimal[] res, int count)
		{
		}
		/// <summary>
		/// First of the byte right-operand group: decimal by byte into long results.
		/// </summary>
		void process(decimal[] col1, byte[] col2, long[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Long-result hook for decimal and byte inputs.
		/// </summary>
		internal virtual void Op(decimal[] col1, byte[] col2, long[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by byte, int results. The two base offsets can differ: a range-sized first
		/// column reads from 0 while a full second column reads from _range.StartPosition.
		/// </summary>
		void process(decimal[] col1, byte[] col2, int[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Int-result hook for decimal and byte inputs.
		/// </summary>
		internal virtual void Op(decimal[] col1, byte[] col2, int[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by byte, short results. The reads for the second operand always follow those for
		/// the first within a slice, and both finish before Op.
		/// </summary>
		void process(decimal[] col1, byte[] col2, short[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Short-result hook for decimal and byte inputs.
		/// </summary>
		internal virtual void Op(decimal[] col1, byte[] col2, short[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by byte, sbyte results. A final slice of, say, 7 rows passes count 7 to both Op
		/// and WriteArray.
		/// </summary>
		void process(decimal[] col1, byte[] col2, sbyte[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Sbyte-result hook for decimal and byte inputs.
		/// </summary>
		internal virtual void Op(decimal[] col1, byte[] col2, sbyte[] res, int count)
		{
		}
		/// <summary>
		/// Decimal by byte, byte results; last process overload, with the same slice loop as all
		/// the others.
		/// </summary>
		void process(decimal[] col1, byte[] col2, byte[] res)
		{
			bool filtered = _filterOids != null;
			long base1 = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long base2 = (filtered || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool full1 = !filtered || _columns[0].Count == _filterOids.Count;
			bool full2 = !filtered || _columns[1].Count == _filterOids.Count;
			for (long i = 0; i < _resLength; )
			{
				int chunk = (int)Math.Min(_resLength - i, 100000);
				if (full1)
					_columns[0].ReadArray(i + base1, col1, chunk);
				else
					_columns[0].ReadArray(_filterOids, i, col1, chunk);

				if (full2)
					_columns[1].ReadArray(i + base2, col2, chunk);
				else
					_columns[1].ReadArray(_filterOids, i, col2, chunk);
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(i, res, chunk);
				i += chunk;
			}
		}
		/// <summary>
		/// Byte-result hook for decimal and byte inputs; the base body leaves res untouched.
		/// </summary>
		internal virtual void Op(decimal[] col1, byte[] col2, byte[] res, int count)
		{
		}
	}
}
