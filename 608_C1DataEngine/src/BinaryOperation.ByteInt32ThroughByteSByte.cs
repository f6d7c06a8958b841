using System;
using System.Linq;

namespace C1.DataEngine
{
	/// <summary>
	/// Reads two input columns in chunks of up to 100000 rows. Each chunk goes to the Op overload
	/// that matches the column and result types, and res is written to the same positions in
	/// _resultColumn. The process overloads differ only in element types, so a change to the
	/// reading or chunking rules has to be made in every one of them to keep them consistent.
	/// </summary>
	partial class BinaryOperation : BaseOperation
	{
		/// <summary>
		/// col1 is filled from _columns[0] and col2 from _columns[1]. All three buffers are reused
		/// for every chunk and overwritten in place.
		/// </summary>
		void process(byte[] col1, Int32[] col2, decimal[] res)
		{
			var fo = _filterOids != null;
			// A column whose Count equals the range length is taken to hold only the range's rows,
			// so it is read from its own start. A longer column is offset by the range start. With
			// a range starting at 500 and of length 1000, a 10000-row column is read from row 500
			// + pos and a 1000-row column from row pos. Under a filter the offset is always 0.
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			// Short-circuit evaluation keeps _filterOids.Count from being read when there is no
			// filter. A column that already holds exactly the filtered row count is read by
			// position. Any other column is gathered through the filter oids. This way both
			// columns line up row for row with the result, even if only one of them was
			// pre-filtered.
			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			// Cancellation is checked only between chunks. A chunk that has started is read,
			// computed and written in full, and chunks already written stay in the result column.
			// With a _resLength of 0 nothing is read or written.
			while (pos < _resLength && !_cancelled)
			{
				// Chunks hold at most 100000 rows, so the int cast cannot overflow. Each buffer
				// must hold at least min(_resLength, 100000) elements. For a _resLength of 250000
				// the chunks are 100000, 100000 and 50000.
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				// Only the first count entries of res are written out. Entries past count, left
				// over from an earlier and larger chunk, never reach the result.
				Op(col1, col2, res, count);

				// Results go to position pos whatever offset or filter was used for reading, so
				// the result column is filled densely from 0 to _resLength.
				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}

		/// <summary>
		/// Overridden per type combination; the overload is chosen by the static types of the three
		/// buffers. An override must fill res[0..count) from col1[0..count) and col2[0..count).
		/// Entries beyond count hold data from earlier chunks. The base body leaves res untouched.
		/// </summary>
		virtual internal void Op(byte[] col1, Int32[] col2, decimal[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked read, compute and write as the decimal-result overload above, here for
		/// Int16 input and Int64 output.
		/// </summary>
		void process(byte[] col1, Int16[] col2, Int64[] res)
		{
			var fo = _filterOids != null;
			// Same offset rule as above: a column sized to the range, or any column under a
			// filter, starts at row 0.
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			// With a _resLength of 0 this loop never runs and the result column is not written.
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}

		/// <summary>
		/// Base body is empty; an override fills res for byte and Int16 input with Int64 output.
		/// </summary>
		virtual internal void Op(byte[] col1, Int16[] col2, Int64[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked pattern, Int16 input with Int32 output.
		/// </summary>
		void process(byte[] col1, Int16[] col2, Int32[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}

		/// <summary>
		/// Empty in the base; an override must fill the first count entries of res.
		/// </summary>
		virtual internal void Op(byte[] col1, Int16[] col2, Int32[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked pattern, Int16 input with Int16 output.
		/// </summary>
		void process(byte[] col1, Int16[] col2, Int16[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}

		virtual internal void Op(byte[] col1, Int16[] col2, Int16[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked pattern, Int16 input with SByte output.
		/// </summary>
		void process(byte[] col1, Int16[] col2, SByte[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}

		/// <summary>
		/// Empty in the base; whatever range handling the override needs for SByte results is its
		/// own concern.
		/// </summary>
		virtual internal void Op(byte[] col1, Int16[] col2, SByte[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked pattern, Int16 input with Byte output.
		/// </summary>
		void process(byte[] col1, Int16[] col2, Byte[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}

		virtual internal void Op(byte[] col1, Int16[] col2, Byte[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked pattern, Int16 input with Char output.
		/// </summary>
		void process(byte[] col1, Int16[] col2, Char[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}

		virtual internal void Op(byte[] col1, Int16[] col2, Char[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked pattern, Int16 input with Double output.
		/// </summary>
		void process(byte[] col1, Int16[] col2, Double[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}

		virtual internal void Op(byte[] col1, Int16[] col2, Double[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked pattern, Int16 input with Single output.
		/// </summary>
		void process(byte[] col1, Int16[] col2, Single[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}

		virtual internal void Op(byte[] col1, Int16[] col2, Single[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked pattern, Int16 input with Decimal output.
		/// </summary>
		void process(byte[] col1, Int16[] col2, Decimal[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}

		virtual internal void Op(byte[] col1, Int16[] col2, Decimal[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked pattern, SByte input with Int64 output.
		/// </summary>
		void process(byte[] col1, SByte[] col2, Int64[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			// Positional read when there is no filter or the column is already filtered; otherwise
			// gather through the filter oids.
			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}

		virtual internal void Op(byte[] col1, SByte[] col2, Int64[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked pattern, SByte input with Int32 output.
		/// </summary>
		void process(byte[] col1, SByte[] col2, Int32[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}

		virtual internal void Op(byte[] col1, SByte[] col2, Int32[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked pattern, SByte input with Int16 output.
		/// </summary>
		void process(byte[] col1, SByte[] col2, Int16[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}

		virtual internal void Op(byte[] col1, SByte[] col2, Int16[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked pattern, SByte input with SByte output.
		/// </summary>
		void process(byte[] col1, SByte[] col2, SByte[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}

		virtual internal void Op(byte[] col1, SByte[] col2, SByte[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked pattern, SByte input with Byte output.
		/// </summary>
#if REPEATED_MEMBER
		void process(byte[] col1, SByte[] col2, Byte[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
#endif

#if REPEATED_MEMBER
		virtual internal void Op(byte[] col1, SByte[] col2, Byte[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked pattern, SByte input with Char output.
		/// </summary>
#if REPEATED_MEMBER
		void process(byte[] col1, SByte[] col2, Char[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
#endif

#if REPEATED_MEMBER
		virtual internal void Op(byte[] col1, SByte[] col2, Char[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked pattern, SByte input with Double output.
		/// </summary>
#if REPEATED_MEMBER
		void process(byte[] col1, SByte[] col2, Double[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
#endif

#if REPEATED_MEMBER
		virtual internal void Op(byte[] col1, SByte[] col2, Double[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked pattern, SByte input with Single output.
		/// </summary>
#if REPEATED_MEMBER
		void process(byte[] col1, SByte[] col2, Single[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
#endif

#if REPEATED_MEMBER
		virtual internal void Op(byte[] col1, SByte[] col2, Single[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked pattern, SByte input with Decimal output.
		/// </summary>
#if REPEATED_MEMBER
		void process(byte[] col1, SByte[] col2, Decimal[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
#endif

#if REPEATED_MEMBER
		virtual internal void Op(byte[] col1, SByte[] col2, Decimal[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked pattern, Byte input with Int64 output.
		/// </summary>
#if REPEATED_MEMBER
		void process(byte[] col1, Byte[] col2, Int64[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
#endif

#if REPEATED_MEMBER
		virtual internal void Op(byte[] col1, Byte[] col2, Int64[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked pattern, Byte input with Int32 output.
		/// </summary>
#if REPEATED_MEMBER
		void process(byte[] col1, Byte[] col2, Int32[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
#endif

#if REPEATED_MEMBER
		virtual internal void Op(byte[] col1, Byte[] col2, Int32[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked pattern, Byte input with Int16 output.
		/// </summary>
#if REPEATED_MEMBER
		void process(byte[] col1, Byte[] col2, Int16[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
#endif

#if REPEATED_MEMBER
		virtual internal void Op(byte[] col1, Byte[] col2, Int16[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked pattern, Byte input with SByte output.
		/// </summary>
#if REPEATED_MEMBER
		void process(byte[] col1, Byte[] col2, SByte[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
#endif

#if REPEATED_MEMBER
		virtual internal void Op(byte[] col1, Byte[] col2, SByte[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked pattern, Byte input with Byte output.
		/// </summary>
#if REPEATED_MEMBER
		void process(byte[] col1, Byte[] col2, Byte[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
#endif

#if REPEATED_MEMBER
		virtual internal void Op(byte[] col1, Byte[] col2, Byte[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked pattern, Byte input with Char output.
		/// </summary>
#if REPEATED_MEMBER
		void process(byte[] col1, Byte[] col2, Char[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
#endif

#if REPEATED_MEMBER
		virtual internal void Op(byte[] col1, Byte[] col2, Char[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked pattern, Byte input with Double output.
		/// </summary>
#if REPEATED_MEMBER
		void process(byte[] col1, Byte[] col2, Double[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
#endif

#if REPEATED_MEMBER
		virtual internal void Op(byte[] col1, Byte[] col2, Double[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked pattern, Byte input with Single output.
		/// </summary>
#if REPEATED_MEMBER
		void process(byte[] col1, Byte[] col2, Single[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
#endif

#if REPEATED_MEMBER
		virtual internal void Op(byte[] col1, Byte[] col2, Single[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked pattern, Byte input with Decimal output.
		/// </summary>
#if REPEATED_MEMBER
		void process(byte[] col1, Byte[] col2, Decimal[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
#endif

#if REPEATED_MEMBER
		virtual internal void Op(byte[] col1, Byte[] col2, Decimal[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked pattern, Char input with Int64 output.
		/// </summary>
#if REPEATED_MEMBER
		void process(byte[] col1, Char[] col2, Int64[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
#endif

#if REPEATED_MEMBER
		virtual internal void Op(byte[] col1, Char[] col2, Int64[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked pattern, Char input with Int32 output.
		/// </summary>
#if REPEATED_MEMBER
		void process(byte[] col1, Char[] col2, Int32[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
#endif

#if REPEATED_MEMBER
		virtual internal void Op(byte[] col1, Char[] col2, Int32[] res, int count)
		{
		}
#endif

		/// <summary>
		/// Same chunked pattern, Char input with Int16 output.
		/// </summary>
#if REPEATED_MEMBER
		void process(byte[] col1, Char[] col2, Int16[] res)
		{
			var fo = _filterOids != null;
			long s1 = fo || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long s2 = fo || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			bool b1fo = !fo || _columns[0].Count == _filterOids.Count;
			bool b2fo = !fo || _columns[1].Count == _filterOids.Count;

			var pos = 0L;
			// A cancel request takes effect only after the current chunk has been written.
			while (pos < _resLength && !_cancelled)
			{
				var count = (int)Math.Min(_resLength - pos, 100000L);
				if (b1fo)
					_columns[0].ReadArray(pos + s1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, count);

				if (b2fo)
					_columns[1].ReadArray(pos + s2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(pos, res, count);
				pos += count;
			}
		}
#endif

		/// <summary>
		/// Empty in the base; an override must fill res[0..count) for byte and Char input with
		/// Int16 output.
		/// </summary>
#if REPEATED_MEMBER
		virtual internal void Op(byte[] col1, Char[] col2, Int16[] res, int count)
		{
		}
#endif
	}
}
