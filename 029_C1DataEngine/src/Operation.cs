/*
 * Runs a column operation chunk by chunk. process picks an input buffer type from Utils.GetMaxType
 * over the source columns and an output buffer type from the result column's Type, then calls the
 * matching typed loop. Each typed loop reads up to BaseColumn.IterationLength values from every
 * source column into its own buffer, passes the buffers to the Op overload of the same type pair,
 * and writes the result buffer into the result column at the same offset. process only reads the
 * inherited fields _columns, _resultColumn, _filterOids, _range and _resLength and sets none of
 * them, so they have to be in place before it is called. The arithmetic lives in subclasses that
 * override Op; every Op here is empty.
 */
using System;

namespace C1.DataEngine {
	/// <summary>
	/// Represents an operation on columns.
	/// </summary>
	internal class Operation : BaseOperation {
		/// <summary>
		/// Passes both arguments unchanged to BaseOperation and adds no state of its own. Its
		/// (ColumnImpl[], string) parameter list is the shape that Deserialize builds its type and
		/// argument arrays for.
		/// </summary>
		public Operation(ColumnImpl[] columns, string resultColumn) : base(columns, resultColumn) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Operation"/> class.
		/// </summary>
		public Operation() {
		}

		/// <summary>
		/// Deserialize BaseOperation.
		/// </summary>
		/// <param name="info">Column info to deserialize</param>
		/// <returns>Returns operation.</returns>
		public static IOperation Deserialize(C1.DataEngine.Metadata.ColumnInfo info) {
			// Rebuilds an operation from stored column metadata. Utils.GetColumns resolves
			// info.OperationColumns against info._meta into the source columns, and info.FullName
			// becomes the result column name. The type array and the argument array line up one to
			// one with the (ColumnImpl[], string) constructor, so changing that constructor's
			// parameters means changing both arrays here too.
			return Utils.GetOperation(info, new[] { typeof(ColumnImpl[]), typeof(string) }, new object[] { Utils.GetColumns(info._meta, info.OperationColumns), info.FullName });
		}

		/// <summary>
		/// Chooses one of 81 typed loops, nine input types by nine result types. The chosen loop
		/// gets a jagged array with one null slot per source column, plus a fresh result buffer of
		/// IterationLength entries that it reuses for every chunk. The result side is matched on
		/// the exact Type of _resultColumn. Any other result type, and any input type outside the
		/// nine, falls through every test, and the call returns with nothing read or written.
		/// </summary>
		internal override void process() {
			// Every source column is read as this one element type, whatever its own type, so
			// columns of different types share one buffer type for the whole call.
			var colT = Utils.GetMaxType(_columns);
			// With no source columns there is nothing to combine: the call ends here, before any
			// buffer is allocated, and the result column is left as it was.
			if (_columns.Length == 0)
				return;
			// long input. The nine inner tests differ only in the result buffer type, which must
			// equal _resultColumn.Type exactly; the first match runs its loop and returns.
			if (colT == typeof(long)) {
				if (_resultColumn.Type == typeof(long)) {
					// Same type on both sides: values reach Op as long and go back as long.
					process(new long[_columns.Length][], new long[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(int)) {
					// int result from long input: Op must narrow each value itself, for example an
					// unchecked (int)3000000000L gives -1294967296.
					process(new long[_columns.Length][], new int[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(short)) {
					process(new long[_columns.Length][], new short[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(sbyte)) {
					process(new long[_columns.Length][], new sbyte[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(byte)) {
					process(new long[_columns.Length][], new byte[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(char)) {
					process(new long[_columns.Length][], new char[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(double)) {
					// double result from long input: longs above 2^53 in magnitude may not convert
					// to double exactly.
					process(new long[_columns.Length][], new double[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(float)) {
					process(new long[_columns.Length][], new float[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(decimal)) {
					// decimal result: decimal holds any long exactly, so a long-to-decimal
					// conversion in Op loses nothing.
					process(new long[_columns.Length][], new decimal[BaseColumn.IterationLength]);
					return;
				}
				// The long input matched no result type, so nothing is processed in this call.
				return;
			}
			// int input, with the same nine result tests in the same order as the long block.
			if (colT == typeof(int)) {
				if (_resultColumn.Type == typeof(long)) {
					// Widening case: every int fits in a long, so Op can convert without loss.
					process(new int[_columns.Length][], new long[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(int)) {
					process(new int[_columns.Length][], new int[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(short)) {
					process(new int[_columns.Length][], new short[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(sbyte)) {
					process(new int[_columns.Length][], new sbyte[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(byte)) {
					process(new int[_columns.Length][], new byte[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(char)) {
					process(new int[_columns.Length][], new char[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(double)) {
					process(new int[_columns.Length][], new double[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(float)) {
					process(new int[_columns.Length][], new float[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(decimal)) {
					process(new int[_columns.Length][], new decimal[BaseColumn.IterationLength]);
					return;
				}
				// int input with an unmatched result type: return with no work done.
				return;
			}
			// short input; the result tests repeat in the same order.
			if (colT == typeof(short)) {
				if (_resultColumn.Type == typeof(long)) {
					process(new short[_columns.Length][], new long[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(int)) {
					process(new short[_columns.Length][], new int[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(short)) {
					process(new short[_columns.Length][], new short[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(sbyte)) {
					process(new short[_columns.Length][], new sbyte[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(byte)) {
					process(new short[_columns.Length][], new byte[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(char)) {
					process(new short[_columns.Length][], new char[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(double)) {
					process(new short[_columns.Length][], new double[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(float)) {
					process(new short[_columns.Length][], new float[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(decimal)) {
					process(new short[_columns.Length][], new decimal[BaseColumn.IterationLength]);
					return;
				}
				// short input with an unmatched result type ends the call without writing.
				return;
			}
			// sbyte input: buffer values range from -128 to 127.
			if (colT == typeof(sbyte)) {
				if (_resultColumn.Type == typeof(long)) {
					process(new sbyte[_columns.Length][], new long[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(int)) {
					process(new sbyte[_columns.Length][], new int[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(short)) {
					process(new sbyte[_columns.Length][], new short[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(sbyte)) {
					process(new sbyte[_columns.Length][], new sbyte[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(byte)) {
					// byte result from sbyte input: negative values do not fit, for example an
					// unchecked (byte)(sbyte)-1 gives 255.
					process(new sbyte[_columns.Length][], new byte[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(char)) {
					process(new sbyte[_columns.Length][], new char[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(double)) {
					process(new sbyte[_columns.Length][], new double[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(float)) {
					process(new sbyte[_columns.Length][], new float[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(decimal)) {
					process(new sbyte[_columns.Length][], new decimal[BaseColumn.IterationLength]);
					return;
				}
				// sbyte input with no matching result type: nothing is read or written.
				return;
			}
			// byte input: values range from 0 to 255, so every result type except sbyte can hold
			// them.
			if (colT == typeof(byte)) {
				if (_resultColumn.Type == typeof(long)) {
					process(new byte[_columns.Length][], new long[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(int)) {
					process(new byte[_columns.Length][], new int[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(short)) {
					process(new byte[_columns.Length][], new short[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(sbyte)) {
					process(new byte[_columns.Length][], new sbyte[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(byte)) {
					process(new byte[_columns.Length][], new byte[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(char)) {
					process(new byte[_columns.Length][], new char[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(double)) {
					process(new byte[_columns.Length][], new double[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(float)) {
					process(new byte[_columns.Length][], new float[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(decimal)) {
					process(new byte[_columns.Length][], new decimal[BaseColumn.IterationLength]);
					return;
				}
				// byte input with no matching result type: nothing is done.
				return;
			}
			// char input: each buffer value is a UTF-16 code unit from 0 to 65535.
			if (colT == typeof(char)) {
				if (_resultColumn.Type == typeof(long)) {
					process(new char[_columns.Length][], new long[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(int)) {
					process(new char[_columns.Length][], new int[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(short)) {
					process(new char[_columns.Length][], new short[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(sbyte)) {
					process(new char[_columns.Length][], new sbyte[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(byte)) {
					process(new char[_columns.Length][], new byte[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(char)) {
					process(new char[_columns.Length][], new char[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(double)) {
					process(new char[_columns.Length][], new double[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(float)) {
					process(new char[_columns.Length][], new float[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(decimal)) {
					process(new char[_columns.Length][], new decimal[BaseColumn.IterationLength]);
					return;
				}
				// char input with no matching result type: nothing is done.
				return;
			}
			// double input: the result tests include the integer types, where Op decides how
			// fractions are dropped.
			if (colT == typeof(double)) {
				if (_resultColumn.Type == typeof(long)) {
					process(new double[_columns.Length][], new long[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(int)) {
					process(new double[_columns.Length][], new int[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(short)) {
					process(new double[_columns.Length][], new short[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(sbyte)) {
					process(new double[_columns.Length][], new sbyte[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(byte)) {
					process(new double[_columns.Length][], new byte[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(char)) {
					process(new double[_columns.Length][], new char[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(double)) {
					process(new double[_columns.Length][], new double[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(float)) {
					process(new double[_columns.Length][], new float[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(decimal)) {
					process(new double[_columns.Length][], new decimal[BaseColumn.IterationLength]);
					return;
				}
				// double input with no matching result type returns without work.
				return;
			}
			// float input, with the result tests in the same order.
			if (colT == typeof(float)) {
				if (_resultColumn.Type == typeof(long)) {
					process(new float[_columns.Length][], new long[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(int)) {
					process(new float[_columns.Length][], new int[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(short)) {
					process(new float[_columns.Length][], new short[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(sbyte)) {
					process(new float[_columns.Length][], new sbyte[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(byte)) {
					process(new float[_columns.Length][], new byte[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(char)) {
					process(new float[_columns.Length][], new char[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(double)) {
					process(new float[_columns.Length][], new double[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(float)) {
					process(new float[_columns.Length][], new float[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(decimal)) {
					process(new float[_columns.Length][], new decimal[BaseColumn.IterationLength]);
					return;
				}
				// float input with no matching result type returns without work.
				return;
			}
			// decimal input is the last candidate. A colT that is none of the nine skips this
			// block too, and the method ends.
			if (colT == typeof(decimal)) {
				if (_resultColumn.Type == typeof(long)) {
					process(new decimal[_columns.Length][], new long[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(int)) {
					process(new decimal[_columns.Length][], new int[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(short)) {
					process(new decimal[_columns.Length][], new short[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(sbyte)) {
					process(new decimal[_columns.Length][], new sbyte[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(byte)) {
					process(new decimal[_columns.Length][], new byte[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(char)) {
					process(new decimal[_columns.Length][], new char[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(double)) {
					process(new decimal[_columns.Length][], new double[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(float)) {
					process(new decimal[_columns.Length][], new float[BaseColumn.IterationLength]);
					return;
				}
				if (_resultColumn.Type == typeof(decimal)) {
					process(new decimal[_columns.Length][], new decimal[BaseColumn.IterationLength]);
					return;
				}
				// decimal input with no matching result type: nothing is written.
				return;
			}
		}
		/// <summary>
		/// Typed loop for long inputs and long results. It allocates one reusable long buffer per
		/// source column, then walks the result in chunks of BaseColumn.IterationLength: it reads
		/// every column's slice, calls Op, and writes res at the same offset. With a _resLength of
		/// 0 no chunk runs and nothing is written.
		/// </summary>
		void process(long[][] cols, long[] res) {
			// When _filterOids is set, a column whose length differs from it is read through it
			// instead of by position.
			bool filtered = _filterOids != null;
			// Holds one read offset per column, fixed once before the chunk loop.
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				// Each buffer is IterationLength long and is reused for every chunk, so after a
				// short last chunk only its first count entries are fresh.
				cols[n] = new long[BaseColumn.IterationLength];
				// A column is read from _range.StartPosition only when there is no filter and its
				// Count differs from _range.Length; a column already sized to the range, or any
				// column under a filter, is read from 0. Example: no filter, Count 10000 and a
				// range of length 500 at 3000 give start 3000, so chunk i reads rows 3000 + i
				// onward; Count 500 gives start 0.
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			// i is the chunk's offset in the result; it steps by IterationLength until it reaches
			// _resLength.
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				// The last chunk is shorter. If IterationLength were 1000 and _resLength 2500,
				// chunks would start at 0, 1000 and 2000 with counts 1000, 1000 and 500.
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				// Under a filter, a column whose Count already equals _filterOids.Count is read
				// directly at i, and any other column is read through _filterOids from position i.
				// Without a filter, every column is read at i + start[n].
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				// Op sees count valid entries in each values[n], in _columns order, and is
				// expected to fill res from 0 to count - 1; every column is read before Op is
				// called.
				Op(cols, res, count);
				// The result goes to offset i without the range start added, so result offsets
				// begin at 0 while source reads may begin at start[n].
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Hook for long inputs and long results. This base version does nothing, so without an
		/// override res keeps the zeros it was allocated with and zeros are written for every row.
		/// </summary>
		internal virtual void Op(long[][] values, long[] res, int count) {
		}
		/// <summary>
		/// Chunked loop with long source buffers and an int result buffer. It follows the long/long
		/// loop step for step; only Op's result type differs.
		/// </summary>
		void process(long[][] cols, int[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new long[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				// values[n] given to Op always holds the slice of _columns[n], because the buffers
				// are filled by index in this loop.
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty long-to-int hook; an override that narrows unchecked wraps large values rather
		/// than throwing.
		/// </summary>
		internal virtual void Op(long[][] values, int[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from long buffers into a short result buffer. Columns, offsets and the
		/// filter rule are handled exactly as in the long/long loop.
		/// </summary>
		void process(long[][] cols, short[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new long[BaseColumn.IterationLength];
				// Under a filter every start is 0, even for a column whose Count differs from
				// _range.Length, because those reads go by position in the filter or by i alone.
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				// Only count is passed for the length. res is not cleared between chunks, so its
				// entries past count still hold the previous chunk's values.
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty long-to-short hook; an unchecked (short)40000 would give -25536.
		/// </summary>
		internal virtual void Op(long[][] values, short[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from long buffers into an sbyte result buffer, built the same way as the
		/// loops above.
		/// </summary>
		void process(long[][] cols, sbyte[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new long[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty long-to-sbyte hook. sbyte keeps only -128 to 127, so an unchecked (sbyte)200 gives
		/// -56.
		/// </summary>
		internal virtual void Op(long[][] values, sbyte[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from long buffers into a byte result buffer; reads, offsets and writes work
		/// as in the long/long loop.
		/// </summary>
		void process(long[][] cols, byte[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new long[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty long-to-byte hook; an unchecked (byte)300 would give 44.
		/// </summary>
		internal virtual void Op(long[][] values, byte[] res, int count) {
		}
		/// <summary>
		/// Chunked loop writing char results computed from long buffers, with the same structure as
		/// the loops above.
		/// </summary>
		void process(long[][] cols, char[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new long[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty long-to-char hook. A char is a 16-bit code unit, so Op must cast, for example
		/// (char)65 is 'A'.
		/// </summary>
		internal virtual void Op(long[][] values, char[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from long buffers into a double result buffer, with the same read and write
		/// rules as the long/long loop.
		/// </summary>
		void process(long[][] cols, double[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new long[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			// The loop runs once per started chunk. For a _resLength of 1 it runs once with count
			// 1, and for 0 not at all.
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty long-to-double hook; zeros are written unless a subclass overrides it.
		/// </summary>
		internal virtual void Op(long[][] values, double[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from long buffers into a float result buffer, with the same structure as
		/// the loops above.
		/// </summary>
		void process(long[][] cols, float[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new long[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty long-to-float hook. float keeps about 7 significant digits, so (float)16777217
		/// gives 16777216.
		/// </summary>
		internal virtual void Op(long[][] values, float[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from long buffers into a decimal result buffer; the reads, the Op call and
		/// the write follow the long/long loop.
		/// </summary>
		void process(long[][] cols, decimal[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new long[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty long-to-decimal hook; decimal holds every long value exactly.
		/// </summary>
		internal virtual void Op(long[][] values, decimal[] res, int count) {
		}
		/// <summary>
		/// Chunked loop with int source buffers and a long result buffer. Each int buffer is
		/// allocated once and refilled for each chunk, as in the long loops.
		/// </summary>
		void process(int[][] cols, long[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new int[BaseColumn.IterationLength];
				// Example: with no filter, a column of Count 200 and a _range of length 50
				// starting at 120 gets start 120, so the first chunk reads rows 120 onward; the
				// same column under a filter starts at 0.
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty int-to-long hook; every int widens to long, so an override can convert implicitly.
		/// </summary>
		internal virtual void Op(int[][] values, long[] res, int count) {
		}
		/// <summary>
		/// Chunked loop with int buffers on both sides, with the same read, Op and write order as
		/// every other loop here.
		/// </summary>
		void process(int[][] cols, int[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new int[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				// Op runs only after every column's slice for this chunk has been read, so it sees
				// aligned values at each index below count.
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty int-to-int hook. C# int arithmetic is unchecked by default, so an override wraps
		/// on overflow rather than throwing.
		/// </summary>
		internal virtual void Op(int[][] values, int[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from int buffers into a short result buffer, built like the int/int loop.
		/// </summary>
		void process(int[][] cols, short[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new int[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty int-to-short hook; an override must cast, and an unchecked (short)70000 gives
		/// 4464.
		/// </summary>
		internal virtual void Op(int[][] values, short[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from int buffers into an sbyte result buffer, with the same steps as above.
		/// </summary>
		void process(int[][] cols, sbyte[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new int[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty int-to-sbyte hook; an unchecked (sbyte)130 gives -126.
		/// </summary>
		internal virtual void Op(int[][] values, sbyte[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from int buffers into a byte result buffer.
		/// </summary>
		void process(int[][] cols, byte[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new int[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				// count is the chunk size; it is above 0 and at most IterationLength on each pass,
				// since i stays below _resLength.
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty int-to-byte hook; an unchecked (byte)-1 gives 255.
		/// </summary>
		internal virtual void Op(int[][] values, byte[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from int buffers into a char result buffer.
		/// </summary>
		void process(int[][] cols, char[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new int[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty int-to-char hook. Values outside 0 to 65535 wrap when cast unchecked, so
		/// (char)65536 gives the character with code 0.
		/// </summary>
		internal virtual void Op(int[][] values, char[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from int buffers into a double result buffer.
		/// </summary>
		void process(int[][] cols, double[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new int[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty int-to-double hook; every int converts to double exactly.
		/// </summary>
		internal virtual void Op(int[][] values, double[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from int buffers into a float result buffer.
		/// </summary>
		void process(int[][] cols, float[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new int[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty int-to-float hook; ints above 2^24 in magnitude may round when converted to float.
		/// </summary>
		internal virtual void Op(int[][] values, float[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from int buffers into a decimal result buffer.
		/// </summary>
		void process(int[][] cols, decimal[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new int[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty int-to-decimal hook; the conversion is exact for every int.
		/// </summary>
		internal virtual void Op(int[][] values, decimal[] res, int count) {
		}
		/// <summary>
		/// Chunked loop with short source buffers and a long result buffer. Each column is read in
		/// IterationLength pieces, as in the other loops.
		/// </summary>
		void process(short[][] cols, long[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new short[BaseColumn.IterationLength];
				// A column already as long as _range counts from 0. With no filter, any other
				// column is shifted by _range.StartPosition.
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty short-to-long hook; shorts widen implicitly.
		/// </summary>
		internal virtual void Op(short[][] values, long[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from short buffers into an int result buffer.
		/// </summary>
		void process(short[][] cols, int[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new short[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty short-to-int hook; C# arithmetic on two shorts already yields int.
		/// </summary>
		internal virtual void Op(short[][] values, int[] res, int count) {
		}
		/// <summary>
		/// Chunked loop with short buffers on both sides.
		/// </summary>
		void process(short[][] cols, short[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new short[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty short-to-short hook. Since short arithmetic yields int, an override writing res
		/// needs a cast back to short.
		/// </summary>
		internal virtual void Op(short[][] values, short[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from short buffers into an sbyte result buffer.
		/// </summary>
		void process(short[][] cols, sbyte[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new short[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty short-to-sbyte hook; a short such as 1000 cast unchecked to sbyte gives -24.
		/// </summary>
		internal virtual void Op(short[][] values, sbyte[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from short buffers into a byte result buffer.
		/// </summary>
		void process(short[][] cols, byte[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new short[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty short-to-byte hook. Negative shorts cannot be held, and an unchecked
		/// (byte)(short)-2 gives 254.
		/// </summary>
		internal virtual void Op(short[][] values, byte[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from short buffers into a char result buffer.
		/// </summary>
		void process(short[][] cols, char[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new short[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty short-to-char hook; an unchecked (char)(short)-1 gives the code unit 65535.
		/// </summary>
		internal virtual void Op(short[][] values, char[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from short buffers into a double result buffer.
		/// </summary>
		void process(short[][] cols, double[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new short[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty short-to-double hook; the conversion is exact.
		/// </summary>
		internal virtual void Op(short[][] values, double[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from short buffers into a float result buffer.
		/// </summary>
		void process(short[][] cols, float[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new short[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty short-to-float hook; every short fits exactly in a float.
		/// </summary>
		internal virtual void Op(short[][] values, float[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from short buffers into a decimal result buffer.
		/// </summary>
		void process(short[][] cols, decimal[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new short[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty short-to-decimal hook; without an override, every chunk writes decimal zeros.
		/// </summary>
		internal virtual void Op(short[][] values, decimal[] res, int count) {
		}
		/// <summary>
		/// Chunked loop with sbyte source buffers and a long result buffer, following the same
		/// read, Op and write steps.
		/// </summary>
		void process(sbyte[][] cols, long[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new sbyte[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty sbyte-to-long hook; sbytes widen implicitly.
		/// </summary>
		internal virtual void Op(sbyte[][] values, long[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from sbyte buffers into an int result buffer.
		/// </summary>
		void process(sbyte[][] cols, int[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new sbyte[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty sbyte-to-int hook; sbyte arithmetic in C# already yields int.
		/// </summary>
		internal virtual void Op(sbyte[][] values, int[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from sbyte buffers into a short result buffer.
		/// </summary>
		void process(sbyte[][] cols, short[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new sbyte[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				// The choice between the two reads is made per column, so under one filter some
				// columns can be read through _filterOids and others directly at i.
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty sbyte-to-short hook; widening an sbyte needs no cast, but an int computed from
		/// sbytes does.
		/// </summary>
		internal virtual void Op(sbyte[][] values, short[] res, int count) {
		}
		/// <summary>
		/// Chunked loop with sbyte buffers on both sides.
		/// </summary>
		void process(sbyte[][] cols, sbyte[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new sbyte[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty sbyte-to-sbyte hook; 100 + 100 is computed as int, and cast unchecked back to
		/// sbyte it gives -56.
		/// </summary>
		internal virtual void Op(sbyte[][] values, sbyte[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from sbyte buffers into a byte result buffer.
		/// </summary>
		void process(sbyte[][] cols, byte[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new sbyte[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty sbyte-to-byte hook; an unchecked (byte)(sbyte)-1 gives 255.
		/// </summary>
		internal virtual void Op(sbyte[][] values, byte[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from sbyte buffers into a char result buffer.
		/// </summary>
		void process(sbyte[][] cols, char[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new sbyte[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty sbyte-to-char hook; C# has no implicit sbyte-to-char conversion, so an override
		/// must cast.
		/// </summary>
		internal virtual void Op(sbyte[][] values, char[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from sbyte buffers into a double result buffer.
		/// </summary>
		void process(sbyte[][] cols, double[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new sbyte[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty sbyte-to-double hook; the conversion is exact.
		/// </summary>
		internal virtual void Op(sbyte[][] values, double[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from sbyte buffers into a float result buffer.
		/// </summary>
		void process(sbyte[][] cols, float[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new sbyte[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty sbyte-to-float hook; every sbyte fits exactly.
		/// </summary>
		internal virtual void Op(sbyte[][] values, float[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from sbyte buffers into a decimal result buffer.
		/// </summary>
		void process(sbyte[][] cols, decimal[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new sbyte[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty sbyte-to-decimal hook; zeros are written when it is not overridden.
		/// </summary>
		internal virtual void Op(sbyte[][] values, decimal[] res, int count) {
		}
		/// <summary>
		/// Chunked loop with byte source buffers and a long result buffer, with the same per-chunk
		/// steps as the loops above.
		/// </summary>
		void process(byte[][] cols, long[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new byte[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				// A column is read directly under a filter when its Count equals
				// _filterOids.Count; for example, a 40-row column with a 40-entry filter is read
				// at rows i onward.
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty byte-to-long hook; bytes widen implicitly.
		/// </summary>
		internal virtual void Op(byte[][] values, long[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from byte buffers into an int result buffer.
		/// </summary>
		void process(byte[][] cols, int[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new byte[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty byte-to-int hook; byte arithmetic in C# already yields int, so 200 + 100 gives 300
		/// without wrapping.
		/// </summary>
		internal virtual void Op(byte[][] values, int[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from byte buffers into a short result buffer.
		/// </summary>
		void process(byte[][] cols, short[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new byte[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty byte-to-short hook; every byte fits in a short.
		/// </summary>
		internal virtual void Op(byte[][] values, short[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from byte buffers into an sbyte result buffer.
		/// </summary>
		void process(byte[][] cols, sbyte[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new byte[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty byte-to-sbyte hook; bytes above 127 wrap when cast unchecked, so (sbyte)255 gives
		/// -1.
		/// </summary>
		internal virtual void Op(byte[][] values, sbyte[] res, int count) {
		}
		/// <summary>
		/// Chunked loop with byte buffers on both sides.
		/// </summary>
		void process(byte[][] cols, byte[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new byte[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				// The write offset is i, so with a range starting at 3000 the result still begins
				// at offset 0.
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty byte-to-byte hook; a computed int such as 256 cast back to byte unchecked gives 0.
		/// </summary>
		internal virtual void Op(byte[][] values, byte[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from byte buffers into a char result buffer.
		/// </summary>
		void process(byte[][] cols, char[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new byte[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty byte-to-char hook. There is no implicit byte-to-char conversion, so an override
		/// casts, for example (char)(byte)48 is '0'.
		/// </summary>
		internal virtual void Op(byte[][] values, char[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from byte buffers into a double result buffer.
		/// </summary>
		void process(byte[][] cols, double[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new byte[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty byte-to-double hook; the conversion is exact.
		/// </summary>
		internal virtual void Op(byte[][] values, double[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from byte buffers into a float result buffer.
		/// </summary>
		void process(byte[][] cols, float[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new byte[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty byte-to-float hook; the conversion is exact.
		/// </summary>
		internal virtual void Op(byte[][] values, float[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from byte buffers into a decimal result buffer.
		/// </summary>
		void process(byte[][] cols, decimal[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new byte[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty byte-to-decimal hook; an override may convert implicitly.
		/// </summary>
		internal virtual void Op(byte[][] values, decimal[] res, int count) {
		}
		/// <summary>
		/// Chunked loop with char source buffers and a long result buffer, built like every other
		/// typed loop here.
		/// </summary>
		void process(char[][] cols, long[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new char[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				// The cast to int cannot lose value, because Math.Min caps count at
				// IterationLength, which is also the buffer length.
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty char-to-long hook; a char converts implicitly to its code, so 'A' becomes 65.
		/// </summary>
		internal virtual void Op(char[][] values, long[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from char buffers into an int result buffer.
		/// </summary>
		void process(char[][] cols, int[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new char[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty char-to-int hook; char arithmetic yields int, so 'a' - 'A' is 32.
		/// </summary>
		internal virtual void Op(char[][] values, int[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from char buffers into a short result buffer.
		/// </summary>
		void process(char[][] cols, short[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new char[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty char-to-short hook; codes above 32767 turn negative when cast unchecked, so code
		/// 65535 gives -1.
		/// </summary>
		internal virtual void Op(char[][] values, short[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from char buffers into an sbyte result buffer.
		/// </summary>
		void process(char[][] cols, sbyte[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new char[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty char-to-sbyte hook; only codes 0 to 127 keep their value under an unchecked cast.
		/// </summary>
		internal virtual void Op(char[][] values, sbyte[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from char buffers into a byte result buffer.
		/// </summary>
		void process(char[][] cols, byte[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new char[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty char-to-byte hook; an unchecked cast keeps the low 8 bits, so code 256 gives 0.
		/// </summary>
		internal virtual void Op(char[][] values, byte[] res, int count) {
		}
		/// <summary>
		/// Chunked loop with char buffers on both sides.
		/// </summary>
		void process(char[][] cols, char[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new char[BaseColumn.IterationLength];
				// Buffers are created here, not in the dispatcher, so the jagged array comes in
				// with null slots and leaves with one full-length buffer per column.
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty char-to-char hook. char + int yields int, so an override that shifts characters
		/// casts back, for example (char)('a' + 1) is 'b'.
		/// </summary>
		internal virtual void Op(char[][] values, char[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from char buffers into a double result buffer.
		/// </summary>
		void process(char[][] cols, double[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new char[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty char-to-double hook; the code converts implicitly and exactly.
		/// </summary>
		internal virtual void Op(char[][] values, double[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from char buffers into a float result buffer.
		/// </summary>
		void process(char[][] cols, float[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new char[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty char-to-float hook; every code up to 65535 fits exactly in a float.
		/// </summary>
		internal virtual void Op(char[][] values, float[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from char buffers into a decimal result buffer.
		/// </summary>
		void process(char[][] cols, decimal[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new char[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty char-to-decimal hook; the conversion is implicit.
		/// </summary>
		internal virtual void Op(char[][] values, decimal[] res, int count) {
		}
		/// <summary>
		/// Chunked loop with double source buffers and a long result buffer, with the same read, Op
		/// and write order.
		/// </summary>
		void process(double[][] cols, long[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new double[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			// i is a long, so the offset can pass int.MaxValue for very long results while each
			// chunk stays at IterationLength or shorter.
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty double-to-long hook; a cast truncates toward zero, so 2.7 gives 2 and -2.7 gives
		/// -2.
		/// </summary>
		internal virtual void Op(double[][] values, long[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from double buffers into an int result buffer.
		/// </summary>
		void process(double[][] cols, int[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new double[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty double-to-int hook; Math.Round(2.5) gives 2 because it rounds half to even by
		/// default, while a plain cast truncates.
		/// </summary>
		internal virtual void Op(double[][] values, int[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from double buffers into a short result buffer.
		/// </summary>
		void process(double[][] cols, short[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new double[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty double-to-short hook; a cast drops the fraction, so (short)-0.9 gives 0.
		/// </summary>
		internal virtual void Op(double[][] values, short[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from double buffers into an sbyte result buffer.
		/// </summary>
		void process(double[][] cols, sbyte[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new double[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty double-to-sbyte hook; an override has to handle values outside -128 to 127 before
		/// casting.
		/// </summary>
		internal virtual void Op(double[][] values, sbyte[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from double buffers into a byte result buffer.
		/// </summary>
		void process(double[][] cols, byte[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new double[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				// Op is called once per chunk, not once per row, so an override loops from 0 to
				// count - 1 itself.
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty double-to-byte hook; without an override every result byte is 0.
		/// </summary>
		internal virtual void Op(double[][] values, byte[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from double buffers into a char result buffer.
		/// </summary>
		void process(double[][] cols, char[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new double[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty double-to-char hook; an explicit cast is needed, and it drops the fraction.
		/// </summary>
		internal virtual void Op(double[][] values, char[] res, int count) {
		}
		/// <summary>
		/// Chunked loop with double buffers on both sides.
		/// </summary>
		void process(double[][] cols, double[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new double[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty double-to-double hook; IEEE rules apply, so 1.0 / 0.0 gives positive infinity
		/// rather than an exception.
		/// </summary>
		internal virtual void Op(double[][] values, double[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from double buffers into a float result buffer.
		/// </summary>
		void process(double[][] cols, float[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new double[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty double-to-float hook; values beyond float range become infinity when cast, so
		/// (float)1e40 is positive infinity.
		/// </summary>
		internal virtual void Op(double[][] values, float[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from double buffers into a decimal result buffer.
		/// </summary>
		void process(double[][] cols, decimal[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new double[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty double-to-decimal hook. Casting NaN or an infinity to decimal throws
		/// OverflowException, and since chunks are written as they finish, earlier chunks have
		/// already been passed to WriteArray.
		/// </summary>
		internal virtual void Op(double[][] values, decimal[] res, int count) {
		}
		/// <summary>
		/// Chunked loop with float source buffers and a long result buffer, using the same
		/// per-chunk steps.
		/// </summary>
		void process(float[][] cols, long[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new float[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			// With no filter, a column whose Count equals _range.Length and a longer column are
			// read so that row i of the first lines up with row StartPosition + i of the second.
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty float-to-long hook; a cast truncates toward zero.
		/// </summary>
		internal virtual void Op(float[][] values, long[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from float buffers into an int result buffer.
		/// </summary>
		void process(float[][] cols, int[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new float[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty float-to-int hook; 0.1f is stored as about 0.10000000149, so comparisons in an
		/// override should allow for rounding.
		/// </summary>
		internal virtual void Op(float[][] values, int[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from float buffers into a short result buffer.
		/// </summary>
		void process(float[][] cols, short[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new float[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty float-to-short hook; an explicit cast is required.
		/// </summary>
		internal virtual void Op(float[][] values, short[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from float buffers into an sbyte result buffer.
		/// </summary>
		void process(float[][] cols, sbyte[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new float[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty float-to-sbyte hook; unless it is overridden, zeros are written.
		/// </summary>
		internal virtual void Op(float[][] values, sbyte[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from float buffers into a byte result buffer.
		/// </summary>
		void process(float[][] cols, byte[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new float[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty float-to-byte hook; (byte)3.9f gives 3.
		/// </summary>
		internal virtual void Op(float[][] values, byte[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from float buffers into a char result buffer.
		/// </summary>
		void process(float[][] cols, char[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new float[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty float-to-char hook; an explicit cast is required, and it drops the fraction.
		/// </summary>
		internal virtual void Op(float[][] values, char[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from float buffers into a double result buffer.
		/// </summary>
		void process(float[][] cols, double[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new float[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				// A write happens for each chunk, so an exception in a later Op leaves earlier
				// chunks already passed to WriteArray.
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty float-to-double hook; float widens to double implicitly, but 0.1f still widens to
		/// about 0.10000000149, not 0.1.
		/// </summary>
		internal virtual void Op(float[][] values, double[] res, int count) {
		}
		/// <summary>
		/// Chunked loop with float buffers on both sides.
		/// </summary>
		void process(float[][] cols, float[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new float[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty float-to-float hook; NaN in any input carries through most arithmetic into the
		/// result.
		/// </summary>
		internal virtual void Op(float[][] values, float[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from float buffers into a decimal result buffer.
		/// </summary>
		void process(float[][] cols, decimal[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new float[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty float-to-decimal hook; as with double, casting NaN or an infinity to decimal
		/// throws OverflowException.
		/// </summary>
		internal virtual void Op(float[][] values, decimal[] res, int count) {
		}
		/// <summary>
		/// Chunked loop with decimal source buffers and a long result buffer, following the same
		/// read, Op and write order.
		/// </summary>
		void process(decimal[][] cols, long[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new decimal[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			// Both read forms receive the same i and count, so every column gives the same number
			// of values to each chunk.
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty decimal-to-long hook; a cast truncates toward zero and throws OverflowException
		/// when the value is out of long range.
		/// </summary>
		internal virtual void Op(decimal[][] values, long[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from decimal buffers into an int result buffer.
		/// </summary>
		void process(decimal[][] cols, int[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new decimal[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty decimal-to-int hook; out-of-range casts from decimal throw OverflowException even
		/// in unchecked code.
		/// </summary>
		internal virtual void Op(decimal[][] values, int[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from decimal buffers into a short result buffer.
		/// </summary>
		void process(decimal[][] cols, short[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new decimal[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty decimal-to-short hook; (short)40000m throws OverflowException instead of wrapping.
		/// </summary>
		internal virtual void Op(decimal[][] values, short[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from decimal buffers into an sbyte result buffer.
		/// </summary>
		void process(decimal[][] cols, sbyte[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new decimal[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty decimal-to-sbyte hook; an out-of-range cast throws and ends the run after earlier
		/// chunks were passed to WriteArray.
		/// </summary>
		internal virtual void Op(decimal[][] values, sbyte[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from decimal buffers into a byte result buffer.
		/// </summary>
		void process(decimal[][] cols, byte[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new decimal[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty decimal-to-byte hook; (byte)2.9m gives 2.
		/// </summary>
		internal virtual void Op(decimal[][] values, byte[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from decimal buffers into a char result buffer.
		/// </summary>
		void process(decimal[][] cols, char[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new decimal[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty decimal-to-char hook; an explicit cast is required.
		/// </summary>
		internal virtual void Op(decimal[][] values, char[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from decimal buffers into a double result buffer.
		/// </summary>
		void process(decimal[][] cols, double[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new decimal[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty decimal-to-double hook; the cast may round, since decimal keeps 28 to 29
		/// significant digits and double about 15 to 17.
		/// </summary>
		internal virtual void Op(decimal[][] values, double[] res, int count) {
		}
		/// <summary>
		/// Chunked loop from decimal buffers into a float result buffer.
		/// </summary>
		void process(decimal[][] cols, float[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new decimal[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty decimal-to-float hook; the cast rounds to about 7 significant digits.
		/// </summary>
		internal virtual void Op(decimal[][] values, float[] res, int count) {
		}
		/// <summary>
		/// Chunked loop with decimal buffers on both sides, the last of the 81 typed loops.
		/// </summary>
		void process(decimal[][] cols, decimal[] res) {
			bool filtered = _filterOids != null;
			var start = new long[_columns.Length];
			for (int n = 0; n < _columns.Length; n++) {
				cols[n] = new decimal[BaseColumn.IterationLength];
				start[n] = filtered || _columns[n].Count == _range.Length ? 0 : _range.StartPosition;
			}
			for (long i = 0; i < _resLength; i += BaseColumn.IterationLength) {
				int count = (int)Math.Min(_resLength - i, BaseColumn.IterationLength);
				for (int n = 0; n < _columns.Length; n++)
					if (filtered && _columns[n].Count != _filterOids.Count)
						_columns[n].ReadAsArray(_filterOids, i, cols[n], count);
					else
						_columns[n].ReadAsArray(i + start[n], cols[n], count);
				Op(cols, res, count);
				// After the last chunk's write, nothing is flushed or returned, so the caller sees
				// the outcome only through _resultColumn.
				_resultColumn.WriteArray(i, res, count);
			}
		}
		/// <summary>
		/// Empty decimal-to-decimal hook; decimal arithmetic throws OverflowException on overflow
		/// rather than wrapping.
		/// </summary>
		internal virtual void Op(decimal[][] values, decimal[] res, int count) {
		}
	}
}
