using System;
using static C1.DataEngine.Metadata;

namespace C1.DataEngine
{
	/// <summary>
	/// Base for operations with one input column. process picks a typed overload from the exact
	/// input and result column types. The per-value work lives in the virtual Op overloads, which
	/// derived operations override for the type pairs they support.
	/// </summary>
	partial class UnaryOperation : BaseOperation
	{
		private const int N = 100000;

		/// <summary>
		/// The single input becomes the one-element column array of the base; resultColumn names
		/// the column the results are written to.
		/// </summary>
#if REPEATED_MEMBER
		public UnaryOperation(ColumnImpl column, string resultColumn) : base(new ColumnImpl[] { column}, resultColumn)
		{
			_name = "nouop";
		}
#endif

		/// <summary>
		/// Sets no input column here; process and GetResultDisplayType both return early or fall
		/// back when _columns is empty.
		/// </summary>
#if REPEATED_MEMBER
		public UnaryOperation()
		{
			_name = "nouop";
		}
#endif

		/// <summary>
		/// Reports the input column's DisplayType, not the result column's. With no input column it
		/// reports long.
		/// </summary>
#if REPEATED_MEMBER
		public override Type GetResultDisplayType()
		{
			if(_columns.Length == 0)
				return typeof(long);
			return _columns[0].DisplayType;
		}
#endif

		/// <summary>
		/// The Type array selects the (ColumnImpl, string) constructor, so the object array must
		/// list the column first and the result name second. Only the first entry of
		/// info.OperationColumns is looked up.
		/// </summary>
#if REPEATED_MEMBER
		public static IOperation Deserialize(ColumnInfo info)
		{
			return Utils.GetOperation(info, new Type[] { typeof(ColumnImpl), typeof(string)}, 
				new Object[] { info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName});
		}
#endif

		/// <summary>
		/// Dispatches on the exact pair of input and result types: nine types each, 81 pairs. Each
		/// check compares Type objects for equality, so at most one branch matches. A pair that is
		/// not listed falls through and leaves the result column, including its Count, unchanged.
		/// </summary>
#if REPEATED_MEMBER
		internal override void process()
		{
			// With no input column nothing is written and Count is left as it was.
			if (_columns.Length == 0)
				return;
			if (_columns[0].Type == typeof(long) && _resultColumn.Type == typeof(long))
			{
				process(new long[N], new long[N]);
				return;
			}
			if (_columns[0].Type == typeof(long) && _resultColumn.Type == typeof(Int32))
			{
				process(new long[N], new Int32[N]);
				return;
			}
			if (_columns[0].Type == typeof(long) && _resultColumn.Type == typeof(Int16))
			{
				process(new long[N], new Int16[N]);
				return;
			}
			if (_columns[0].Type == typeof(long) && _resultColumn.Type == typeof(SByte))
			{
				process(new long[N], new SByte[N]);
				return;
			}
			if (_columns[0].Type == typeof(long) && _resultColumn.Type == typeof(Byte))
			{
				process(new long[N], new Byte[N]);
				return;
			}
			if (_columns[0].Type == typeof(long) && _resultColumn.Type == typeof(Char))
			{
				process(new long[N], new Char[N]);
				return;
			}
			if (_columns[0].Type == typeof(long) && _resultColumn.Type == typeof(Double))
			{
				process(new long[N], new Double[N]);
				return;
			}
			if (_columns[0].Type == typeof(long) && _resultColumn.Type == typeof(Single))
			{
				process(new long[N], new Single[N]);
				return;
			}
			if (_columns[0].Type == typeof(long) && _resultColumn.Type == typeof(Decimal))
			{
				process(new long[N], new Decimal[N]);
				return;
			}
			if (_columns[0].Type == typeof(Int32) && _resultColumn.Type == typeof(long))
			{
				process(new Int32[N], new long[N]);
				return;
			}
			if (_columns[0].Type == typeof(Int32) && _resultColumn.Type == typeof(Int32))
			{
				process(new Int32[N], new Int32[N]);
				return;
			}
			if (_columns[0].Type == typeof(Int32) && _resultColumn.Type == typeof(Int16))
			{
				process(new Int32[N], new Int16[N]);
				return;
			}
			if (_columns[0].Type == typeof(Int32) && _resultColumn.Type == typeof(SByte))
			{
				process(new Int32[N], new SByte[N]);
				return;
			}
			if (_columns[0].Type == typeof(Int32) && _resultColumn.Type == typeof(Byte))
			{
				process(new Int32[N], new Byte[N]);
				return;
			}
			if (_columns[0].Type == typeof(Int32) && _resultColumn.Type == typeof(Char))
			{
				process(new Int32[N], new Char[N]);
				return;
			}
			if (_columns[0].Type == typeof(Int32) && _resultColumn.Type == typeof(Double))
			{
				process(new Int32[N], new Double[N]);
				return;
			}
			if (_columns[0].Type == typeof(Int32) && _resultColumn.Type == typeof(Single))
			{
				process(new Int32[N], new Single[N]);
				return;
			}
			if (_columns[0].Type == typeof(Int32) && _resultColumn.Type == typeof(Decimal))
			{
				process(new Int32[N], new Decimal[N]);
				return;
			}
			if (_columns[0].Type == typeof(Int16) && _resultColumn.Type == typeof(long))
			{
				process(new Int16[N], new long[N]);
				return;
			}
			if (_columns[0].Type == typeof(Int16) && _resultColumn.Type == typeof(Int32))
			{
				process(new Int16[N], new Int32[N]);
				return;
			}
			if (_columns[0].Type == typeof(Int16) && _resultColumn.Type == typeof(Int16))
			{
				process(new Int16[N], new Int16[N]);
				return;
			}
			if (_columns[0].Type == typeof(Int16) && _resultColumn.Type == typeof(SByte))
			{
				process(new Int16[N], new SByte[N]);
				return;
			}
			if (_columns[0].Type == typeof(Int16) && _resultColumn.Type == typeof(Byte))
			{
				process(new Int16[N], new Byte[N]);
				return;
			}
			if (_columns[0].Type == typeof(Int16) && _resultColumn.Type == typeof(Char))
			{
				process(new Int16[N], new Char[N]);
				return;
			}
			if (_columns[0].Type == typeof(Int16) && _resultColumn.Type == typeof(Double))
			{
				process(new Int16[N], new Double[N]);
				return;
			}
			if (_columns[0].Type == typeof(Int16) && _resultColumn.Type == typeof(Single))
			{
				process(new Int16[N], new Single[N]);
				return;
			}
			if (_columns[0].Type == typeof(Int16) && _resultColumn.Type == typeof(Decimal))
			{
				process(new Int16[N], new Decimal[N]);
				return;
			}
			if (_columns[0].Type == typeof(SByte) && _resultColumn.Type == typeof(long))
			{
				process(new SByte[N], new long[N]);
				return;
			}
			if (_columns[0].Type == typeof(SByte) && _resultColumn.Type == typeof(Int32))
			{
				process(new SByte[N], new Int32[N]);
				return;
			}
			if (_columns[0].Type == typeof(SByte) && _resultColumn.Type == typeof(Int16))
			{
				process(new SByte[N], new Int16[N]);
				return;
			}
			if (_columns[0].Type == typeof(SByte) && _resultColumn.Type == typeof(SByte))
			{
				process(new SByte[N], new SByte[N]);
				return;
			}
			if (_columns[0].Type == typeof(SByte) && _resultColumn.Type == typeof(Byte))
			{
				process(new SByte[N], new Byte[N]);
				return;
			}
			if (_columns[0].Type == typeof(SByte) && _resultColumn.Type == typeof(Char))
			{
				process(new SByte[N], new Char[N]);
				return;
			}
			if (_columns[0].Type == typeof(SByte) && _resultColumn.Type == typeof(Double))
			{
				process(new SByte[N], new Double[N]);
				return;
			}
			if (_columns[0].Type == typeof(SByte) && _resultColumn.Type == typeof(Single))
			{
				process(new SByte[N], new Single[N]);
				return;
			}
			if (_columns[0].Type == typeof(SByte) && _resultColumn.Type == typeof(Decimal))
			{
				process(new SByte[N], new Decimal[N]);
				return;
			}
			if (_columns[0].Type == typeof(Byte) && _resultColumn.Type == typeof(long))
			{
				process(new Byte[N], new long[N]);
				return;
			}
			if (_columns[0].Type == typeof(Byte) && _resultColumn.Type == typeof(Int32))
			{
				process(new Byte[N], new Int32[N]);
				return;
			}
			if (_columns[0].Type == typeof(Byte) && _resultColumn.Type == typeof(Int16))
			{
				process(new Byte[N], new Int16[N]);
				return;
			}
			if (_columns[0].Type == typeof(Byte) && _resultColumn.Type == typeof(SByte))
			{
				process(new Byte[N], new SByte[N]);
				return;
			}
			if (_columns[0].Type == typeof(Byte) && _resultColumn.Type == typeof(Byte))
			{
				process(new Byte[N], new Byte[N]);
				return;
			}
			if (_columns[0].Type == typeof(Byte) && _resultColumn.Type == typeof(Char))
			{
				process(new Byte[N], new Char[N]);
				return;
			}
			if (_columns[0].Type == typeof(Byte) && _resultColumn.Type == typeof(Double))
			{
				process(new Byte[N], new Double[N]);
				return;
			}
			if (_columns[0].Type == typeof(Byte) && _resultColumn.Type == typeof(Single))
			{
				process(new Byte[N], new Single[N]);
				return;
			}
			if (_columns[0].Type == typeof(Byte) && _resultColumn.Type == typeof(Decimal))
			{
				process(new Byte[N], new Decimal[N]);
				return;
			}
			if (_columns[0].Type == typeof(Char) && _resultColumn.Type == typeof(long))
			{
				process(new Char[N], new long[N]);
				return;
			}
			if (_columns[0].Type == typeof(Char) && _resultColumn.Type == typeof(Int32))
			{
				process(new Char[N], new Int32[N]);
				return;
			}
			if (_columns[0].Type == typeof(Char) && _resultColumn.Type == typeof(Int16))
			{
				process(new Char[N], new Int16[N]);
				return;
			}
			if (_columns[0].Type == typeof(Char) && _resultColumn.Type == typeof(SByte))
			{
				process(new Char[N], new SByte[N]);
				return;
			}
			if (_columns[0].Type == typeof(Char) && _resultColumn.Type == typeof(Byte))
			{
				process(new Char[N], new Byte[N]);
				return;
			}
			if (_columns[0].Type == typeof(Char) && _resultColumn.Type == typeof(Char))
			{
				process(new Char[N], new Char[N]);
				return;
			}
			if (_columns[0].Type == typeof(Char) && _resultColumn.Type == typeof(Double))
			{
				process(new Char[N], new Double[N]);
				return;
			}
			if (_columns[0].Type == typeof(Char) && _resultColumn.Type == typeof(Single))
			{
				process(new Char[N], new Single[N]);
				return;
			}
			if (_columns[0].Type == typeof(Char) && _resultColumn.Type == typeof(Decimal))
			{
				process(new Char[N], new Decimal[N]);
				return;
			}
			if (_columns[0].Type == typeof(Double) && _resultColumn.Type == typeof(long))
			{
				process(new Double[N], new long[N]);
				return;
			}
			if (_columns[0].Type == typeof(Double) && _resultColumn.Type == typeof(Int32))
			{
				process(new Double[N], new Int32[N]);
				return;
			}
			if (_columns[0].Type == typeof(Double) && _resultColumn.Type == typeof(Int16))
			{
				process(new Double[N], new Int16[N]);
				return;
			}
			if (_columns[0].Type == typeof(Double) && _resultColumn.Type == typeof(SByte))
			{
				process(new Double[N], new SByte[N]);
				return;
			}
			if (_columns[0].Type == typeof(Double) && _resultColumn.Type == typeof(Byte))
			{
				process(new Double[N], new Byte[N]);
				return;
			}
			if (_columns[0].Type == typeof(Double) && _resultColumn.Type == typeof(Char))
			{
				process(new Double[N], new Char[N]);
				return;
			}
			if (_columns[0].Type == typeof(Double) && _resultColumn.Type == typeof(Double))
			{
				process(new Double[N], new Double[N]);
				return;
			}
			if (_columns[0].Type == typeof(Double) && _resultColumn.Type == typeof(Single))
			{
				process(new Double[N], new Single[N]);
				return;
			}
			if (_columns[0].Type == typeof(Double) && _resultColumn.Type == typeof(Decimal))
			{
				process(new Double[N], new Decimal[N]);
				return;
			}
			if (_columns[0].Type == typeof(Single) && _resultColumn.Type == typeof(long))
			{
				process(new Single[N], new long[N]);
				return;
			}
			if (_columns[0].Type == typeof(Single) && _resultColumn.Type == typeof(Int32))
			{
				process(new Single[N], new Int32[N]);
				return;
			}
			if (_columns[0].Type == typeof(Single) && _resultColumn.Type == typeof(Int16))
			{
				process(new Single[N], new Int16[N]);
				return;
			}
			if (_columns[0].Type == typeof(Single) && _resultColumn.Type == typeof(SByte))
			{
				process(new Single[N], new SByte[N]);
				return;
			}
			if (_columns[0].Type == typeof(Single) && _resultColumn.Type == typeof(Byte))
			{
				process(new Single[N], new Byte[N]);
				return;
			}
			if (_columns[0].Type == typeof(Single) && _resultColumn.Type == typeof(Char))
			{
				process(new Single[N], new Char[N]);
				return;
			}
			if (_columns[0].Type == typeof(Single) && _resultColumn.Type == typeof(Double))
			{
				process(new Single[N], new Double[N]);
				return;
			}
			if (_columns[0].Type == typeof(Single) && _resultColumn.Type == typeof(Single))
			{
				process(new Single[N], new Single[N]);
				return;
			}
			if (_columns[0].Type == typeof(Single) && _resultColumn.Type == typeof(Decimal))
			{
				process(new Single[N], new Decimal[N]);
				return;
			}
			if (_columns[0].Type == typeof(Decimal) && _resultColumn.Type == typeof(long))
			{
				process(new Decimal[N], new long[N]);
				return;
			}
			if (_columns[0].Type == typeof(Decimal) && _resultColumn.Type == typeof(Int32))
			{
				process(new Decimal[N], new Int32[N]);
				return;
			}
			if (_columns[0].Type == typeof(Decimal) && _resultColumn.Type == typeof(Int16))
			{
				process(new Decimal[N], new Int16[N]);
				return;
			}
			if (_columns[0].Type == typeof(Decimal) && _resultColumn.Type == typeof(SByte))
			{
				process(new Decimal[N], new SByte[N]);
				return;
			}
			if (_columns[0].Type == typeof(Decimal) && _resultColumn.Type == typeof(Byte))
			{
				process(new Decimal[N], new Byte[N]);
				return;
			}
			if (_columns[0].Type == typeof(Decimal) && _resultColumn.Type == typeof(Char))
			{
				process(new Decimal[N], new Char[N]);
				return;
			}
			if (_columns[0].Type == typeof(Decimal) && _resultColumn.Type == typeof(Double))
			{
				process(new Decimal[N], new Double[N]);
				return;
			}
			if (_columns[0].Type == typeof(Decimal) && _resultColumn.Type == typeof(Single))
			{
				process(new Decimal[N], new Single[N]);
				return;
			}
			if (_columns[0].Type == typeof(Decimal) && _resultColumn.Type == typeof(Decimal))
			{
				process(new Decimal[N], new Decimal[N]);
				return;
			}
		}
#endif
		/// <summary>
		/// Int64 to Int64. Every overload below follows the same pattern. With a filter, result row
		/// i comes from input element oids[i]. Without one, a contiguous block of _range.Length
		/// inputs goes to Op in a single call. Results always start at the first slot of the result
		/// column.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int64[] values, Int64[] res)
		{
			bool f = _filterOids != null;
			// Element offset of the first input to read. Filtered reads use absolute oids, so they
			// start at element 0, and a range as long as the whole column also starts at 0.
			// Otherwise the range's StartPosition is used: StartPosition 100 with Length 50 reads
			// elements 100 to 149 into result slots 0 to 49.
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			// PtrRead is a byte pointer, so the element offset is scaled by hand: StartPosition
			// 100 over Int64 starts 800 bytes in.
			Int64* col0 = (Int64*)(_columns[0].PtrRead + idx * sizeof(Int64));
			Int64* rcol0 = (Int64*)_resultColumn.PtrRead;

			// A non-null _filterOids switches to gathering rows by oid, and the range start is
			// then ignored.
			if (f)
			{
				// Oids are read as Int64 element indexes, whatever the input type is.
				Int64* oids = (Int64*)_filterOids.PtrRead;
				// Runs _resLength times, so the filter column must hold at least _resLength oids,
				// each a valid element index of the input column. Oids {5, 2, 5} produce results
				// from elements 5, 2 and 5 in that order: order is kept and duplicates repeat.
				// Adding oids[i] to a typed pointer scales by the element size automatically,
				// unlike the byte offset above.
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          // One call for the whole block. Op receives the first input and the first result slot
          // and must write _range.Length results.
          Op(col0, rcol0, _range.Length);
        }

			// Count is set to _resLength on both paths, whatever number of values Op wrote. With
			// _resLength 0 the filtered path never calls Op and Count becomes 0.
			_resultColumn.Count = _resLength;
		}
#endif

		/// <summary>
		/// Default for every type pair: throws NotSupportedException, so an operation dispatched to
		/// a pair it does not override fails here. An override reads count values from values and
		/// writes count results to res at matching indexes. The filtered path always passes count
		/// 1.
		/// </summary>
#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int64* values, Int64* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int64 to Int32: result slot i lies 4*i bytes into the result column. Steps are as in the
		/// Int64 to Int64 overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int64[] values, Int32[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int64* col0 = (Int64*)(_columns[0].PtrRead + idx * sizeof(Int64));
			Int32* rcol0 = (Int32*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int64* values, Int32* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int64 to Int16: result slot i lies 2*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int64[] values, Int16[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int64* col0 = (Int64*)(_columns[0].PtrRead + idx * sizeof(Int64));
			Int16* rcol0 = (Int16*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int64* values, Int16* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int64 to SByte: result slot i lies i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int64[] values, SByte[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int64* col0 = (Int64*)(_columns[0].PtrRead + idx * sizeof(Int64));
			SByte* rcol0 = (SByte*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int64* values, SByte* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int64 to Byte: result slot i lies i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int64[] values, Byte[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int64* col0 = (Int64*)(_columns[0].PtrRead + idx * sizeof(Int64));
			// No cast is needed because PtrRead already is a byte pointer. That is also why every
			// input offset is a byte count.
			Byte* rcol0 = _resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int64* values, Byte* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int64 to Char: result slot i lies 2*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int64[] values, Char[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int64* col0 = (Int64*)(_columns[0].PtrRead + idx * sizeof(Int64));
			Char* rcol0 = (Char*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int64* values, Char* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int64 to Double: result slot i lies 8*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int64[] values, Double[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int64* col0 = (Int64*)(_columns[0].PtrRead + idx * sizeof(Int64));
			Double* rcol0 = (Double*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int64* values, Double* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int64 to Single: result slot i lies 4*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int64[] values, Single[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int64* col0 = (Int64*)(_columns[0].PtrRead + idx * sizeof(Int64));
			Single* rcol0 = (Single*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int64* values, Single* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int64 to Decimal: result slot i lies 16*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int64[] values, Decimal[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int64* col0 = (Int64*)(_columns[0].PtrRead + idx * sizeof(Int64));
			Decimal* rcol0 = (Decimal*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int64* values, Decimal* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int32 to Int64: result slot i lies 8*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int32[] values, Int64[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			// Int32 elements are 4 bytes wide: StartPosition 100 starts 400 bytes in.
			Int32* col0 = (Int32*)(_columns[0].PtrRead + idx * sizeof(Int32));
			Int64* rcol0 = (Int64*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int32* values, Int64* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int32 to Int32: result slot i lies 4*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int32[] values, Int32[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int32* col0 = (Int32*)(_columns[0].PtrRead + idx * sizeof(Int32));
			Int32* rcol0 = (Int32*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int32* values, Int32* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int32 to Int16: result slot i lies 2*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int32[] values, Int16[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int32* col0 = (Int32*)(_columns[0].PtrRead + idx * sizeof(Int32));
			Int16* rcol0 = (Int16*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int32* values, Int16* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int32 to SByte: result slot i lies i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int32[] values, SByte[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int32* col0 = (Int32*)(_columns[0].PtrRead + idx * sizeof(Int32));
			SByte* rcol0 = (SByte*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int32* values, SByte* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int32 to Byte: result slot i lies i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int32[] values, Byte[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int32* col0 = (Int32*)(_columns[0].PtrRead + idx * sizeof(Int32));
			Byte* rcol0 = _resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int32* values, Byte* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int32 to Char: result slot i lies 2*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int32[] values, Char[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int32* col0 = (Int32*)(_columns[0].PtrRead + idx * sizeof(Int32));
			Char* rcol0 = (Char*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int32* values, Char* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int32 to Double: result slot i lies 8*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int32[] values, Double[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int32* col0 = (Int32*)(_columns[0].PtrRead + idx * sizeof(Int32));
			Double* rcol0 = (Double*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int32* values, Double* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int32 to Single: result slot i lies 4*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int32[] values, Single[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int32* col0 = (Int32*)(_columns[0].PtrRead + idx * sizeof(Int32));
			Single* rcol0 = (Single*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int32* values, Single* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int32 to Decimal: result slot i lies 16*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int32[] values, Decimal[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int32* col0 = (Int32*)(_columns[0].PtrRead + idx * sizeof(Int32));
			Decimal* rcol0 = (Decimal*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int32* values, Decimal* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int16 to Int64: result slot i lies 8*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int16[] values, Int64[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			// Int16 elements are 2 bytes wide: StartPosition 100 starts 200 bytes in.
			Int16* col0 = (Int16*)(_columns[0].PtrRead + idx * sizeof(Int16));
			Int64* rcol0 = (Int64*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int16* values, Int64* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int16 to Int32: result slot i lies 4*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int16[] values, Int32[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int16* col0 = (Int16*)(_columns[0].PtrRead + idx * sizeof(Int16));
			Int32* rcol0 = (Int32*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int16* values, Int32* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int16 to Int16: result slot i lies 2*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int16[] values, Int16[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int16* col0 = (Int16*)(_columns[0].PtrRead + idx * sizeof(Int16));
			Int16* rcol0 = (Int16*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int16* values, Int16* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int16 to SByte: result slot i lies i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int16[] values, SByte[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int16* col0 = (Int16*)(_columns[0].PtrRead + idx * sizeof(Int16));
			SByte* rcol0 = (SByte*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int16* values, SByte* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int16 to Byte: result slot i lies i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int16[] values, Byte[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int16* col0 = (Int16*)(_columns[0].PtrRead + idx * sizeof(Int16));
			Byte* rcol0 = _resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int16* values, Byte* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int16 to Char: result slot i lies 2*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int16[] values, Char[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int16* col0 = (Int16*)(_columns[0].PtrRead + idx * sizeof(Int16));
			Char* rcol0 = (Char*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int16* values, Char* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int16 to Double: result slot i lies 8*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int16[] values, Double[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int16* col0 = (Int16*)(_columns[0].PtrRead + idx * sizeof(Int16));
			Double* rcol0 = (Double*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int16* values, Double* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int16 to Single: result slot i lies 4*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int16[] values, Single[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int16* col0 = (Int16*)(_columns[0].PtrRead + idx * sizeof(Int16));
			Single* rcol0 = (Single*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int16* values, Single* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Int16 to Decimal: result slot i lies 16*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Int16[] values, Decimal[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Int16* col0 = (Int16*)(_columns[0].PtrRead + idx * sizeof(Int16));
			Decimal* rcol0 = (Decimal*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Int16* values, Decimal* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// SByte to Int64: result slot i lies 8*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(SByte[] values, Int64[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			// SByte elements are one byte wide, so the element offset is already the byte offset
			// and needs no multiply.
			SByte* col0 = (SByte*)(_columns[0].PtrRead + idx);
			Int64* rcol0 = (Int64*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(SByte* values, Int64* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// SByte to Int32: result slot i lies 4*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(SByte[] values, Int32[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			SByte* col0 = (SByte*)(_columns[0].PtrRead + idx);
			Int32* rcol0 = (Int32*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(SByte* values, Int32* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// SByte to Int16: result slot i lies 2*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(SByte[] values, Int16[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			SByte* col0 = (SByte*)(_columns[0].PtrRead + idx);
			Int16* rcol0 = (Int16*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(SByte* values, Int16* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// SByte to SByte: result slot i lies i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(SByte[] values, SByte[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			SByte* col0 = (SByte*)(_columns[0].PtrRead + idx);
			SByte* rcol0 = (SByte*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(SByte* values, SByte* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// SByte to Byte: result slot i lies i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(SByte[] values, Byte[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			SByte* col0 = (SByte*)(_columns[0].PtrRead + idx);
			Byte* rcol0 = _resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(SByte* values, Byte* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// SByte to Char: result slot i lies 2*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(SByte[] values, Char[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			SByte* col0 = (SByte*)(_columns[0].PtrRead + idx);
			Char* rcol0 = (Char*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(SByte* values, Char* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// SByte to Double: result slot i lies 8*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(SByte[] values, Double[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			SByte* col0 = (SByte*)(_columns[0].PtrRead + idx);
			Double* rcol0 = (Double*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(SByte* values, Double* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// SByte to Single: result slot i lies 4*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(SByte[] values, Single[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			SByte* col0 = (SByte*)(_columns[0].PtrRead + idx);
			Single* rcol0 = (Single*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(SByte* values, Single* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// SByte to Decimal: result slot i lies 16*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(SByte[] values, Decimal[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			SByte* col0 = (SByte*)(_columns[0].PtrRead + idx);
			Decimal* rcol0 = (Decimal*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(SByte* values, Decimal* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Byte to Int64: result slot i lies 8*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Byte[] values, Int64[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			// Byte elements are one byte wide, so the element offset is used as the byte offset
			// unchanged.
			Byte* col0 = (Byte*)(_columns[0].PtrRead + idx);
			Int64* rcol0 = (Int64*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Byte* values, Int64* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Byte to Int32: result slot i lies 4*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Byte[] values, Int32[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Byte* col0 = (Byte*)(_columns[0].PtrRead + idx);
			Int32* rcol0 = (Int32*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Byte* values, Int32* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Byte to Int16: result slot i lies 2*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Byte[] values, Int16[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Byte* col0 = (Byte*)(_columns[0].PtrRead + idx);
			Int16* rcol0 = (Int16*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Byte* values, Int16* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Byte to SByte: result slot i lies i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Byte[] values, SByte[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Byte* col0 = (Byte*)(_columns[0].PtrRead + idx);
			SByte* rcol0 = (SByte*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Byte* values, SByte* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Byte to Byte: result slot i lies i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Byte[] values, Byte[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Byte* col0 = (Byte*)(_columns[0].PtrRead + idx);
			Byte* rcol0 = _resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Byte* values, Byte* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Byte to Char: result slot i lies 2*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Byte[] values, Char[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Byte* col0 = (Byte*)(_columns[0].PtrRead + idx);
			Char* rcol0 = (Char*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Byte* values, Char* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Byte to Double: result slot i lies 8*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Byte[] values, Double[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Byte* col0 = (Byte*)(_columns[0].PtrRead + idx);
			Double* rcol0 = (Double*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Byte* values, Double* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Byte to Single: result slot i lies 4*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Byte[] values, Single[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Byte* col0 = (Byte*)(_columns[0].PtrRead + idx);
			Single* rcol0 = (Single*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Byte* values, Single* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Byte to Decimal: result slot i lies 16*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Byte[] values, Decimal[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Byte* col0 = (Byte*)(_columns[0].PtrRead + idx);
			Decimal* rcol0 = (Decimal*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Byte* values, Decimal* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Char to Int64: result slot i lies 8*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Char[] values, Int64[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			// Char elements are 2 bytes wide: StartPosition 100 starts 200 bytes in.
			Char* col0 = (Char*)(_columns[0].PtrRead + idx * sizeof(Char));
			Int64* rcol0 = (Int64*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Char* values, Int64* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Char to Int32: result slot i lies 4*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Char[] values, Int32[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Char* col0 = (Char*)(_columns[0].PtrRead + idx * sizeof(Char));
			Int32* rcol0 = (Int32*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Char* values, Int32* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Char to Int16: result slot i lies 2*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Char[] values, Int16[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Char* col0 = (Char*)(_columns[0].PtrRead + idx * sizeof(Char));
			Int16* rcol0 = (Int16*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Char* values, Int16* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Char to SByte: result slot i lies i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Char[] values, SByte[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Char* col0 = (Char*)(_columns[0].PtrRead + idx * sizeof(Char));
			SByte* rcol0 = (SByte*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Char* values, SByte* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Char to Byte: result slot i lies i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Char[] values, Byte[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Char* col0 = (Char*)(_columns[0].PtrRead + idx * sizeof(Char));
			Byte* rcol0 = _resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Char* values, Byte* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Char to Char: result slot i lies 2*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Char[] values, Char[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Char* col0 = (Char*)(_columns[0].PtrRead + idx * sizeof(Char));
			Char* rcol0 = (Char*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Char* values, Char* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Char to Double: result slot i lies 8*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Char[] values, Double[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Char* col0 = (Char*)(_columns[0].PtrRead + idx * sizeof(Char));
			Double* rcol0 = (Double*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Char* values, Double* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Char to Single: result slot i lies 4*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Char[] values, Single[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Char* col0 = (Char*)(_columns[0].PtrRead + idx * sizeof(Char));
			Single* rcol0 = (Single*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Char* values, Single* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Char to Decimal: result slot i lies 16*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Char[] values, Decimal[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Char* col0 = (Char*)(_columns[0].PtrRead + idx * sizeof(Char));
			Decimal* rcol0 = (Decimal*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Char* values, Decimal* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Double to Int64: result slot i lies 8*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Double[] values, Int64[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			// Double elements are 8 bytes wide: StartPosition 100 starts 800 bytes in.
			Double* col0 = (Double*)(_columns[0].PtrRead + idx * sizeof(Double));
			Int64* rcol0 = (Int64*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Double* values, Int64* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Double to Int32: result slot i lies 4*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Double[] values, Int32[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Double* col0 = (Double*)(_columns[0].PtrRead + idx * sizeof(Double));
			Int32* rcol0 = (Int32*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Double* values, Int32* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Double to Int16: result slot i lies 2*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Double[] values, Int16[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Double* col0 = (Double*)(_columns[0].PtrRead + idx * sizeof(Double));
			Int16* rcol0 = (Int16*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Double* values, Int16* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Double to SByte: result slot i lies i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Double[] values, SByte[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Double* col0 = (Double*)(_columns[0].PtrRead + idx * sizeof(Double));
			SByte* rcol0 = (SByte*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Double* values, SByte* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Double to Byte: result slot i lies i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Double[] values, Byte[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Double* col0 = (Double*)(_columns[0].PtrRead + idx * sizeof(Double));
			Byte* rcol0 = _resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Double* values, Byte* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Double to Char: result slot i lies 2*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Double[] values, Char[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Double* col0 = (Double*)(_columns[0].PtrRead + idx * sizeof(Double));
			Char* rcol0 = (Char*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Double* values, Char* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Double to Double: result slot i lies 8*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Double[] values, Double[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Double* col0 = (Double*)(_columns[0].PtrRead + idx * sizeof(Double));
			Double* rcol0 = (Double*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Double* values, Double* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Double to Single: result slot i lies 4*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Double[] values, Single[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Double* col0 = (Double*)(_columns[0].PtrRead + idx * sizeof(Double));
			Single* rcol0 = (Single*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Double* values, Single* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Double to Decimal: result slot i lies 16*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Double[] values, Decimal[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Double* col0 = (Double*)(_columns[0].PtrRead + idx * sizeof(Double));
			Decimal* rcol0 = (Decimal*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Double* values, Decimal* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Single to Int64: result slot i lies 8*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Single[] values, Int64[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			// Single elements are 4 bytes wide: StartPosition 100 starts 400 bytes in.
			Single* col0 = (Single*)(_columns[0].PtrRead + idx * sizeof(Single));
			Int64* rcol0 = (Int64*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Single* values, Int64* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Single to Int32: result slot i lies 4*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Single[] values, Int32[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Single* col0 = (Single*)(_columns[0].PtrRead + idx * sizeof(Single));
			Int32* rcol0 = (Int32*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Single* values, Int32* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Single to Int16: result slot i lies 2*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Single[] values, Int16[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Single* col0 = (Single*)(_columns[0].PtrRead + idx * sizeof(Single));
			Int16* rcol0 = (Int16*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Single* values, Int16* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Single to SByte: result slot i lies i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Single[] values, SByte[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Single* col0 = (Single*)(_columns[0].PtrRead + idx * sizeof(Single));
			SByte* rcol0 = (SByte*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Single* values, SByte* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Single to Byte: result slot i lies i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Single[] values, Byte[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Single* col0 = (Single*)(_columns[0].PtrRead + idx * sizeof(Single));
			Byte* rcol0 = _resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Single* values, Byte* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Single to Char: result slot i lies 2*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Single[] values, Char[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Single* col0 = (Single*)(_columns[0].PtrRead + idx * sizeof(Single));
			Char* rcol0 = (Char*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Single* values, Char* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Single to Double: result slot i lies 8*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Single[] values, Double[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Single* col0 = (Single*)(_columns[0].PtrRead + idx * sizeof(Single));
			Double* rcol0 = (Double*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Single* values, Double* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Single to Single: result slot i lies 4*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Single[] values, Single[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Single* col0 = (Single*)(_columns[0].PtrRead + idx * sizeof(Single));
			Single* rcol0 = (Single*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Single* values, Single* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Single to Decimal: result slot i lies 16*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Single[] values, Decimal[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Single* col0 = (Single*)(_columns[0].PtrRead + idx * sizeof(Single));
			Decimal* rcol0 = (Decimal*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Single* values, Decimal* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Decimal to Int64: result slot i lies 8*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Decimal[] values, Int64[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			// Decimal elements are 16 bytes wide: StartPosition 100 starts 1600 bytes in.
			Decimal* col0 = (Decimal*)(_columns[0].PtrRead + idx * sizeof(Decimal));
			Int64* rcol0 = (Int64*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Decimal* values, Int64* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Decimal to Int32: result slot i lies 4*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Decimal[] values, Int32[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Decimal* col0 = (Decimal*)(_columns[0].PtrRead + idx * sizeof(Decimal));
			Int32* rcol0 = (Int32*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Decimal* values, Int32* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Decimal to Int16: result slot i lies 2*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Decimal[] values, Int16[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Decimal* col0 = (Decimal*)(_columns[0].PtrRead + idx * sizeof(Decimal));
			Int16* rcol0 = (Int16*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Decimal* values, Int16* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Decimal to SByte: result slot i lies i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Decimal[] values, SByte[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Decimal* col0 = (Decimal*)(_columns[0].PtrRead + idx * sizeof(Decimal));
			SByte* rcol0 = (SByte*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Decimal* values, SByte* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Decimal to Byte: result slot i lies i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Decimal[] values, Byte[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Decimal* col0 = (Decimal*)(_columns[0].PtrRead + idx * sizeof(Decimal));
			Byte* rcol0 = _resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Decimal* values, Byte* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Decimal to Char: result slot i lies 2*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Decimal[] values, Char[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Decimal* col0 = (Decimal*)(_columns[0].PtrRead + idx * sizeof(Decimal));
			Char* rcol0 = (Char*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Decimal* values, Char* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Decimal to Double: result slot i lies 8*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Decimal[] values, Double[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Decimal* col0 = (Decimal*)(_columns[0].PtrRead + idx * sizeof(Decimal));
			Double* rcol0 = (Double*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Decimal* values, Double* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Decimal to Single: result slot i lies 4*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Decimal[] values, Single[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Decimal* col0 = (Decimal*)(_columns[0].PtrRead + idx * sizeof(Decimal));
			Single* rcol0 = (Single*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Decimal* values, Single* res, long count)
		{
			throw new NotSupportedException();
		}
#endif

		/// <summary>
		/// Decimal to Decimal: result slot i lies 16*i bytes in. Steps are as in the Int64 to Int64
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		private unsafe void process(Decimal[] values, Decimal[] res)
		{
			bool f = _filterOids != null;
			long idx = (f || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long end = (!f && _columns[0].Count != _range.Length) ? _range.EndPosition : _resLength;
			Decimal* col0 = (Decimal*)(_columns[0].PtrRead + idx * sizeof(Decimal));
			Decimal* rcol0 = (Decimal*)_resultColumn.PtrRead;

			if (f)
			{
				Int64* oids = (Int64*)_filterOids.PtrRead;
				for (int i = 0; i < _resLength; i++)
					Op(col0 + oids[i], rcol0 + i, 1);
			}
        else
        {
          Op(col0, rcol0, _range.Length);
        }

			_resultColumn.Count = _resLength;
		}
#endif

#if REPEATED_MEMBER
		internal virtual unsafe void Op(Decimal* values, Decimal* res, long count)
		{
			throw new NotSupportedException();
		}
#endif
	}
}
