/*
 * Applies a one-column operation row by row. It reads a typed source column and writes a typed
 * result column through raw pointers. process() picks one of 81 typed overloads from the source
 * and result element types: Int64, Int32, Int16, SByte, Byte, Char, Double, Single or Decimal on
 * each side. The chosen overload finds the starting source row, then either hands the whole range
 * to the matching Op in one call or, when filter oids are present, calls Op once per listed row,
 * and finally sets the result column's Count. Every Op here throws NotSupportedException, so
 * running a type pair needs an override of that pair's Op. Deserialize rebuilds an instance from
 * column metadata through the two-argument constructor, and GetResultDisplayType reports the
 * source column's display type.
 */
using System;

namespace C1.DataEngine
{
    internal partial class UnaryOperation : BaseOperation
    {
        /// <summary>
        /// Wraps the single source column in a one-element array for the base, so _columns[0] is
        /// the only input any overload reads; resultColumn is the result column's name string,
        /// which Deserialize fills from info.FullName.
        /// </summary>
        public UnaryOperation(ColumnImpl column, string resultColumn) : base(new [] { column }, resultColumn)
        {
            _name = "nouop";
        }

        /// <summary>
        /// Parameterless form sets the same _name as the column constructor but hands no columns to
        /// the base.
        /// </summary>
        public UnaryOperation()
        {
            _name = "nouop";
        }
        public override Type GetResultDisplayType()
        {
            // With no source column the display type falls back to Int64; otherwise the result is
            // shown with the source column's display type, not its storage Type.
            if (_columns.Length == 0)
                return typeof(Int64);
            return _columns[0].DisplayType;
        }

        /// <summary>
        /// Rebuilds the operation by handing Utils.GetOperation the (ColumnImpl, string) signature
        /// and two arguments: the source column, found by full name in info.Meta, and info.FullName
        /// as the result name. Only info.OperationColumns[0] is read, so the metadata must list at
        /// least one operation column.
        /// </summary>
        static public IOperation Deserialize(Metadata.ColumnInfo info)
        {
            return Utils.GetOperation(info, new[] { typeof(ColumnImpl), typeof(string) }, new object[] { info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName });
        }

        /// <summary>
        /// Entry point for computing the result: chooses the typed overload from the storage Type
        /// of the source column and of the result column.
        /// </summary>
        internal override void process()
        {
            // No source column means nothing to compute; the result column is left untouched,
            // including its Count.
            if (_columns.Length == 0)
                return;
            // Pairs are tested source type first, then result type, over the nine listed types.
            // Any other pair falls through every branch, and process returns without writing
            // anything or setting Count. The 100000-element arrays only steer overload resolution
            // by their element types; the overloads read and write through the columns' PtrRead
            // pointers.
            if (_columns[0].Type == typeof(Int64) && _resultColumn.Type == typeof(Int64)) process(new Int64[100000], new Int64[100000]);
            else if (_columns[0].Type == typeof(Int64) && _resultColumn.Type == typeof(Int32)) process(new Int64[100000], new Int32[100000]);
            else if (_columns[0].Type == typeof(Int64) && _resultColumn.Type == typeof(Int16)) process(new Int64[100000], new Int16[100000]);
            else if (_columns[0].Type == typeof(Int64) && _resultColumn.Type == typeof(SByte)) process(new Int64[100000], new SByte[100000]);
            else if (_columns[0].Type == typeof(Int64) && _resultColumn.Type == typeof(Byte)) process(new Int64[100000], new Byte[100000]);
            else if (_columns[0].Type == typeof(Int64) && _resultColumn.Type == typeof(Char)) process(new Int64[100000], new Char[100000]);
            else if (_columns[0].Type == typeof(Int64) && _resultColumn.Type == typeof(Double)) process(new Int64[100000], new Double[100000]);
            else if (_columns[0].Type == typeof(Int64) && _resultColumn.Type == typeof(Single)) process(new Int64[100000], new Single[100000]);
            else if (_columns[0].Type == typeof(Int64) && _resultColumn.Type == typeof(Decimal)) process(new Int64[100000], new Decimal[100000]);
            else if (_columns[0].Type == typeof(Int32) && _resultColumn.Type == typeof(Int64)) process(new Int32[100000], new Int64[100000]);
            else if (_columns[0].Type == typeof(Int32) && _resultColumn.Type == typeof(Int32)) process(new Int32[100000], new Int32[100000]);
            else if (_columns[0].Type == typeof(Int32) && _resultColumn.Type == typeof(Int16)) process(new Int32[100000], new Int16[100000]);
            else if (_columns[0].Type == typeof(Int32) && _resultColumn.Type == typeof(SByte)) process(new Int32[100000], new SByte[100000]);
            else if (_columns[0].Type == typeof(Int32) && _resultColumn.Type == typeof(Byte)) process(new Int32[100000], new Byte[100000]);
            else if (_columns[0].Type == typeof(Int32) && _resultColumn.Type == typeof(Char)) process(new Int32[100000], new Char[100000]);
            else if (_columns[0].Type == typeof(Int32) && _resultColumn.Type == typeof(Double)) process(new Int32[100000], new Double[100000]);
            else if (_columns[0].Type == typeof(Int32) && _resultColumn.Type == typeof(Single)) process(new Int32[100000], new Single[100000]);
            else if (_columns[0].Type == typeof(Int32) && _resultColumn.Type == typeof(Decimal)) process(new Int32[100000], new Decimal[100000]);
            else if (_columns[0].Type == typeof(Int16) && _resultColumn.Type == typeof(Int64)) process(new Int16[100000], new Int64[100000]);
            else if (_columns[0].Type == typeof(Int16) && _resultColumn.Type == typeof(Int32)) process(new Int16[100000], new Int32[100000]);
            else if (_columns[0].Type == typeof(Int16) && _resultColumn.Type == typeof(Int16)) process(new Int16[100000], new Int16[100000]);
            else if (_columns[0].Type == typeof(Int16) && _resultColumn.Type == typeof(SByte)) process(new Int16[100000], new SByte[100000]);
            else if (_columns[0].Type == typeof(Int16) && _resultColumn.Type == typeof(Byte)) process(new Int16[100000], new Byte[100000]);
            else if (_columns[0].Type == typeof(Int16) && _resultColumn.Type == typeof(Char)) process(new Int16[100000], new Char[100000]);
            else if (_columns[0].Type == typeof(Int16) && _resultColumn.Type == typeof(Double)) process(new Int16[100000], new Double[100000]);
            else if (_columns[0].Type == typeof(Int16) && _resultColumn.Type == typeof(Single)) process(new Int16[100000], new Single[100000]);
            else if (_columns[0].Type == typeof(Int16) && _resultColumn.Type == typeof(Decimal)) process(new Int16[100000], new Decimal[100000]);
            else if (_columns[0].Type == typeof(SByte) && _resultColumn.Type == typeof(Int64)) process(new SByte[100000], new Int64[100000]);
            else if (_columns[0].Type == typeof(SByte) && _resultColumn.Type == typeof(Int32)) process(new SByte[100000], new Int32[100000]);
            else if (_columns[0].Type == typeof(SByte) && _resultColumn.Type == typeof(Int16)) process(new SByte[100000], new Int16[100000]);
            else if (_columns[0].Type == typeof(SByte) && _resultColumn.Type == typeof(SByte)) process(new SByte[100000], new SByte[100000]);
            else if (_columns[0].Type == typeof(SByte) && _resultColumn.Type == typeof(Byte)) process(new SByte[100000], new Byte[100000]);
            else if (_columns[0].Type == typeof(SByte) && _resultColumn.Type == typeof(Char)) process(new SByte[100000], new Char[100000]);
            else if (_columns[0].Type == typeof(SByte) && _resultColumn.Type == typeof(Double)) process(new SByte[100000], new Double[100000]);
            else if (_columns[0].Type == typeof(SByte) && _resultColumn.Type == typeof(Single)) process(new SByte[100000], new Single[100000]);
            else if (_columns[0].Type == typeof(SByte) && _resultColumn.Type == typeof(Decimal)) process(new SByte[100000], new Decimal[100000]);
            else if (_columns[0].Type == typeof(Byte) && _resultColumn.Type == typeof(Int64)) process(new Byte[100000], new Int64[100000]);
            else if (_columns[0].Type == typeof(Byte) && _resultColumn.Type == typeof(Int32)) process(new Byte[100000], new Int32[100000]);
            else if (_columns[0].Type == typeof(Byte) && _resultColumn.Type == typeof(Int16)) process(new Byte[100000], new Int16[100000]);
            else if (_columns[0].Type == typeof(Byte) && _resultColumn.Type == typeof(SByte)) process(new Byte[100000], new SByte[100000]);
            else if (_columns[0].Type == typeof(Byte) && _resultColumn.Type == typeof(Byte)) process(new Byte[100000], new Byte[100000]);
            else if (_columns[0].Type == typeof(Byte) && _resultColumn.Type == typeof(Char)) process(new Byte[100000], new Char[100000]);
            else if (_columns[0].Type == typeof(Byte) && _resultColumn.Type == typeof(Double)) process(new Byte[100000], new Double[100000]);
            else if (_columns[0].Type == typeof(Byte) && _resultColumn.Type == typeof(Single)) process(new Byte[100000], new Single[100000]);
            else if (_columns[0].Type == typeof(Byte) && _resultColumn.Type == typeof(Decimal)) process(new Byte[100000], new Decimal[100000]);
            else if (_columns[0].Type == typeof(Char) && _resultColumn.Type == typeof(Int64)) process(new Char[100000], new Int64[100000]);
            else if (_columns[0].Type == typeof(Char) && _resultColumn.Type == typeof(Int32)) process(new Char[100000], new Int32[100000]);
            else if (_columns[0].Type == typeof(Char) && _resultColumn.Type == typeof(Int16)) process(new Char[100000], new Int16[100000]);
            else if (_columns[0].Type == typeof(Char) && _resultColumn.Type == typeof(SByte)) process(new Char[100000], new SByte[100000]);
            else if (_columns[0].Type == typeof(Char) && _resultColumn.Type == typeof(Byte)) process(new Char[100000], new Byte[100000]);
            else if (_columns[0].Type == typeof(Char) && _resultColumn.Type == typeof(Char)) process(new Char[100000], new Char[100000]);
            else if (_columns[0].Type == typeof(Char) && _resultColumn.Type == typeof(Double)) process(new Char[100000], new Double[100000]);
            else if (_columns[0].Type == typeof(Char) && _resultColumn.Type == typeof(Single)) process(new Char[100000], new Single[100000]);
            else if (_columns[0].Type == typeof(Char) && _resultColumn.Type == typeof(Decimal)) process(new Char[100000], new Decimal[100000]);
            else if (_columns[0].Type == typeof(Double) && _resultColumn.Type == typeof(Int64)) process(new Double[100000], new Int64[100000]);
            else if (_columns[0].Type == typeof(Double) && _resultColumn.Type == typeof(Int32)) process(new Double[100000], new Int32[100000]);
            else if (_columns[0].Type == typeof(Double) && _resultColumn.Type == typeof(Int16)) process(new Double[100000], new Int16[100000]);
            else if (_columns[0].Type == typeof(Double) && _resultColumn.Type == typeof(SByte)) process(new Double[100000], new SByte[100000]);
            else if (_columns[0].Type == typeof(Double) && _resultColumn.Type == typeof(Byte)) process(new Double[100000], new Byte[100000]);
            else if (_columns[0].Type == typeof(Double) && _resultColumn.Type == typeof(Char)) process(new Double[100000], new Char[100000]);
            else if (_columns[0].Type == typeof(Double) && _resultColumn.Type == typeof(Double)) process(new Double[100000], new Double[100000]);
            else if (_columns[0].Type == typeof(Double) && _resultColumn.Type == typeof(Single)) process(new Double[100000], new Single[100000]);
            else if (_columns[0].Type == typeof(Double) && _resultColumn.Type == typeof(Decimal)) process(new Double[100000], new Decimal[100000]);
            else if (_columns[0].Type == typeof(Single) && _resultColumn.Type == typeof(Int64)) process(new Single[100000], new Int64[100000]);
            else if (_columns[0].Type == typeof(Single) && _resultColumn.Type == typeof(Int32)) process(new Single[100000], new Int32[100000]);
            else if (_columns[0].Type == typeof(Single) && _resultColumn.Type == typeof(Int16)) process(new Single[100000], new Int16[100000]);
            else if (_columns[0].Type == typeof(Single) && _resultColumn.Type == typeof(SByte)) process(new Single[100000], new SByte[100000]);
            else if (_columns[0].Type == typeof(Single) && _resultColumn.Type == typeof(Byte)) process(new Single[100000], new Byte[100000]);
            else if (_columns[0].Type == typeof(Single) && _resultColumn.Type == typeof(Char)) process(new Single[100000], new Char[100000]);
            else if (_columns[0].Type == typeof(Single) && _resultColumn.Type == typeof(Double)) process(new Single[100000], new Double[100000]);
            else if (_columns[0].Type == typeof(Single) && _resultColumn.Type == typeof(Single)) process(new Single[100000], new Single[100000]);
            else if (_columns[0].Type == typeof(Single) && _resultColumn.Type == typeof(Decimal)) process(new Single[100000], new Decimal[100000]);
            else if (_columns[0].Type == typeof(Decimal) && _resultColumn.Type == typeof(Int64)) process(new Decimal[100000], new Int64[100000]);
            else if (_columns[0].Type == typeof(Decimal) && _resultColumn.Type == typeof(Int32)) process(new Decimal[100000], new Int32[100000]);
            else if (_columns[0].Type == typeof(Decimal) && _resultColumn.Type == typeof(Int16)) process(new Decimal[100000], new Int16[100000]);
            else if (_columns[0].Type == typeof(Decimal) && _resultColumn.Type == typeof(SByte)) process(new Decimal[100000], new SByte[100000]);
            else if (_columns[0].Type == typeof(Decimal) && _resultColumn.Type == typeof(Byte)) process(new Decimal[100000], new Byte[100000]);
            else if (_columns[0].Type == typeof(Decimal) && _resultColumn.Type == typeof(Char)) process(new Decimal[100000], new Char[100000]);
            else if (_columns[0].Type == typeof(Decimal) && _resultColumn.Type == typeof(Double)) process(new Decimal[100000], new Double[100000]);
            else if (_columns[0].Type == typeof(Decimal) && _resultColumn.Type == typeof(Single)) process(new Decimal[100000], new Single[100000]);
            else if (_columns[0].Type == typeof(Decimal) && _resultColumn.Type == typeof(Decimal)) process(new Decimal[100000], new Decimal[100000]);
        }

        /// <summary>
        /// Int64 source, Int64 result. Each typed overload below has this same shape, differing
        /// only in pointer types: find the starting row, run Op once over the whole range or once
        /// per filtered row, then publish the row count on the result column.
        /// </summary>
        private unsafe void process(Int64[] values, Int64[] res)
        {
            // A non-null _filterOids switches to row-by-row mode, where each entry names one
            // source row to process.
            var filtered = _filterOids != null;

            // s is the source row where reading starts. With a filter, or when the column holds
            // exactly _range.Length rows, reading starts at row 0; otherwise it starts at
            // _range.StartPosition. Example: Count 1000, StartPosition 200, Length 100 gives s =
            // 200; Count 100 with Length 100 gives s = 0.
            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            // Pointer arithmetic scales by element size, so s = 200 moves 1600 bytes into an Int64
            // column.
            var pValues = (Int64*)_columns[0].PtrRead + s;
            // Results are written from the start of the result column, whatever s is.
            var pRes = (Int64*)_resultColumn.PtrRead;
            if (filtered)
            {
                // Filter entries are read as 64-bit row numbers and, because s is 0 here, they
                // count from the first row of the column.
                var pRange = (Int64*)_filterOids.PtrRead;
                // Cancellation is checked before each row. With oids 3, 7, 42 and _resLength 3,
                // the calls read rows 3, 7 and 42 and write result slots 0, 1 and 2.
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                // One call covers the whole range, so this method makes no cancellation check on
                // this path.
                Op(pValues, pRes, _range.Length);
            }
            // Count comes from _resLength on both paths, not from the count passed to Op.
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Contract for every Op: read count consecutive inputs starting at values and write one
        /// output per input starting at res. This base version throws NotSupportedException, so a
        /// process call for this pair fails unless a subclass overrides it.
        /// </summary>
        internal virtual unsafe void Op(Int64* values, Int64* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int64 input, Int32 output. Inputs are 8 bytes and outputs 4, so a 100-row unfiltered
        /// range reads 800 bytes and writes 400; the two pointers move at the same row rate but
        /// different byte rates.
        /// </summary>
        private unsafe void process(Int64[] values, Int32[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int64*)_columns[0].PtrRead + s;
            var pRes = (Int32*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Unless overridden, a process call for the Int64 to Int32 pair throws
        /// NotSupportedException here.
        /// </summary>
        internal virtual unsafe void Op(Int64* values, Int32* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int64 input, Int16 output: with StartPosition 10, no filter and a column longer than the
        /// range, the source pointer starts 80 bytes in, while result slot 0 is the first Int16 of
        /// the result column.
        /// </summary>
        private unsafe void process(Int64[] values, Int16[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int64*)_columns[0].PtrRead + s;
            var pRes = (Int16*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Int64 to Int16 form throws NotSupportedException. An override must honour
        /// count, which is 1 on the filtered path and _range.Length otherwise.
        /// </summary>
        internal virtual unsafe void Op(Int64* values, Int16* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int64 input, SByte output, one byte per result. Filtered results are packed, so result
        /// slot i holds the value for the i-th filter entry, not for source row pRange[i].
        /// </summary>
        private unsafe void process(Int64[] values, SByte[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int64*)_columns[0].PtrRead + s;
            var pRes = (SByte*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Throws NotSupportedException unless a subclass supplies the Int64 to SByte form.
        /// </summary>
        internal virtual unsafe void Op(Int64* values, SByte* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int64 input, Byte output. When _filterOids is set, the source offset is forced to 0, so
        /// an oid of 5 reads the Int64 at byte 40 of the column.
        /// </summary>
        private unsafe void process(Int64[] values, Byte[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int64*)_columns[0].PtrRead + s;
            var pRes = (Byte*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Int64 to Byte override point; the base form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int64* values, Byte* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int64 input, Char output, 2 bytes per result; the Char result column is filled through a
        /// Char pointer like any numeric result.
        /// </summary>
        private unsafe void process(Int64[] values, Char[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int64*)_columns[0].PtrRead + s;
            var pRes = (Char*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Int64 to Char form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int64* values, Char* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int64 input, Double output: both sides are 8 bytes wide, so the source and result
        /// pointers advance by the same byte count per row.
        /// </summary>
        private unsafe void process(Int64[] values, Double[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int64*)_columns[0].PtrRead + s;
            var pRes = (Double*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Int64 to Double override point; without an override, process throws
        /// NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int64* values, Double* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int64 input, Single output. A cancel seen by the filtered loop stops it early and leaves
        /// later result slots as they were, yet Count is still set from _resLength.
        /// </summary>
        private unsafe void process(Int64[] values, Single[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int64*)_columns[0].PtrRead + s;
            var pRes = (Single*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Int64 to Single form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int64* values, Single* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int64 input, Decimal output: each result takes 16 bytes, so 100 unfiltered rows write
        /// 1600 bytes of results from 800 bytes of input.
        /// </summary>
        private unsafe void process(Int64[] values, Decimal[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int64*)_columns[0].PtrRead + s;
            var pRes = (Decimal*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], (pRes + i), 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Int64 to Decimal override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int64* values, Decimal* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int32 input, Int64 output: source rows are 4 bytes, so StartPosition 200 puts pValues
        /// 800 bytes into the column, while results still begin at slot 0.
        /// </summary>
        private unsafe void process(Int32[] values, Int64[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int32*)_columns[0].PtrRead + s;
            var pRes = (Int64*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Int32 to Int64 form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int32* values, Int64* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int32 input and output, the same width on both sides; the filter list is still read as
        /// Int64 entries, even though the data are 32-bit.
        /// </summary>
        private unsafe void process(Int32[] values, Int32[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int32*)_columns[0].PtrRead + s;
            var pRes = (Int32*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Int32 to Int32 override point; throws NotSupportedException in this base form.
        /// </summary>
        internal virtual unsafe void Op(Int32* values, Int32* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int32 input, Int16 output. A column of exactly _range.Length rows is read from row 0,
        /// even when _range.StartPosition is not 0.
        /// </summary>
        private unsafe void process(Int32[] values, Int16[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int32*)_columns[0].PtrRead + s;
            var pRes = (Int16*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Int32 to Int16 form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int32* values, Int16* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int32 input, SByte output. With filter oids 0, 2 and 4, the calls read bytes 0, 8 and 16
        /// of the column and write result bytes 0, 1 and 2.
        /// </summary>
        private unsafe void process(Int32[] values, SByte[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int32*)_columns[0].PtrRead + s;
            var pRes = (SByte*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Int32 to SByte override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int32* values, SByte* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int32 input, Byte output: 4 bytes read for each byte written; the unfiltered path passes
        /// _range.Length as count in a single Op call.
        /// </summary>
        private unsafe void process(Int32[] values, Byte[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int32*)_columns[0].PtrRead + s;
            var pRes = (Byte*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Int32 to Byte form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int32* values, Byte* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int32 input, Char output, 2 bytes per result. An empty filter list with _resLength 0
        /// makes no Op calls and sets Count to 0.
        /// </summary>
        private unsafe void process(Int32[] values, Char[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int32*)_columns[0].PtrRead + s;
            var pRes = (Char*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Int32 to Char override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int32* values, Char* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int32 input, Double output: the result pointer advances 8 bytes per row against 4 for
        /// the source.
        /// </summary>
        private unsafe void process(Int32[] values, Double[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int32*)_columns[0].PtrRead + s;
            var pRes = (Double*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Int32 to Double form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int32* values, Double* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int32 input, Single output, both 4 bytes wide, so a 100-row range spans 400 bytes on
        /// each side.
        /// </summary>
        private unsafe void process(Int32[] values, Single[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int32*)_columns[0].PtrRead + s;
            var pRes = (Single*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Int32 to Single override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int32* values, Single* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int32 input, Decimal output: each filtered call writes one 16-byte Decimal at pRes + i,
        /// which is byte 16 × i of the result column.
        /// </summary>
        private unsafe void process(Int32[] values, Decimal[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int32*)_columns[0].PtrRead + s;
            var pRes = (Decimal*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], (pRes + i), 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Int32 to Decimal form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int32* values, Decimal* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int16 input, Int64 output: source rows are 2 bytes, so StartPosition 300 on a longer
        /// column puts pValues 600 bytes in.
        /// </summary>
        private unsafe void process(Int16[] values, Int64[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int16*)_columns[0].PtrRead + s;
            var pRes = (Int64*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Int16 to Int64 override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int16* values, Int64* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int16 input, Int32 output. Cancellation is seen only between filtered rows; as far as
        /// this method goes, a single unfiltered Op call runs to its end.
        /// </summary>
        private unsafe void process(Int16[] values, Int32[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int16*)_columns[0].PtrRead + s;
            var pRes = (Int32*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Int16 to Int32 form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int16* values, Int32* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int16 input and output. A 50-row column with a 50-row range starts at row 0; a 60-row
        /// column with StartPosition 10 and Length 50 starts at row 10, which is byte 20.
        /// </summary>
        private unsafe void process(Int16[] values, Int16[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int16*)_columns[0].PtrRead + s;
            var pRes = (Int16*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Int16 to Int16 override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int16* values, Int16* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int16 input, SByte output. Each filter entry is a row number, not a byte offset, so oid
        /// 7 reads the Int16 at byte 14.
        /// </summary>
        private unsafe void process(Int16[] values, SByte[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int16*)_columns[0].PtrRead + s;
            var pRes = (SByte*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Int16 to SByte form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int16* values, SByte* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int16 input, Byte output, half the source width per result; 100 rows read 200 bytes and
        /// write 100.
        /// </summary>
        private unsafe void process(Int16[] values, Byte[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int16*)_columns[0].PtrRead + s;
            var pRes = (Byte*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Int16 to Byte override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int16* values, Byte* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int16 input, Char output: both are 2 bytes wide, so byte offsets on the two sides match
        /// row for row when s is 0.
        /// </summary>
        private unsafe void process(Int16[] values, Char[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int16*)_columns[0].PtrRead + s;
            var pRes = (Char*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Int16 to Char form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int16* values, Char* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int16 input, Double output: 100 unfiltered rows read 200 bytes and write 800.
        /// </summary>
        private unsafe void process(Int16[] values, Double[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int16*)_columns[0].PtrRead + s;
            var pRes = (Double*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Int16 to Double override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int16* values, Double* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int16 input, Single output. The result column's Count is overwritten with _resLength at
        /// the end, replacing whatever it held before.
        /// </summary>
        private unsafe void process(Int16[] values, Single[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int16*)_columns[0].PtrRead + s;
            var pRes = (Single*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Int16 to Single form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int16* values, Single* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Int16 input, Decimal output, 16 bytes per result. The result buffer must have room for
        /// _resLength Decimals, since pRes + i is written through a raw pointer with no bounds
        /// check.
        /// </summary>
        private unsafe void process(Int16[] values, Decimal[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Int16*)_columns[0].PtrRead + s;
            var pRes = (Decimal*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], (pRes + i), 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Int16 to Decimal override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Int16* values, Decimal* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// SByte input, Int64 output: source rows are one byte, so pValues + s lands exactly s
        /// bytes into the column.
        /// </summary>
        private unsafe void process(SByte[] values, Int64[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (SByte*)_columns[0].PtrRead + s;
            var pRes = (Int64*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base SByte to Int64 form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(SByte* values, Int64* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// SByte input, Int32 output. With no filter, StartPosition 5 and a 20-row column under a
        /// 10-row range, reading starts at byte 5 and Op gets count 10.
        /// </summary>
        private unsafe void process(SByte[] values, Int32[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (SByte*)_columns[0].PtrRead + s;
            var pRes = (Int32*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// SByte to Int32 override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(SByte* values, Int32* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// SByte input, Int16 output: each result is twice the width of its input, so 10 rows write
        /// 20 bytes.
        /// </summary>
        private unsafe void process(SByte[] values, Int16[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (SByte*)_columns[0].PtrRead + s;
            var pRes = (Int16*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base SByte to Int16 form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(SByte* values, Int16* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// SByte input and output, one byte each; source and result byte offsets coincide only when
        /// s is 0.
        /// </summary>
        private unsafe void process(SByte[] values, SByte[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (SByte*)_columns[0].PtrRead + s;
            var pRes = (SByte*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// SByte to SByte override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(SByte* values, SByte* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// SByte input, Byte output: the same width with different signedness; how values convert
        /// is up to the override.
        /// </summary>
        private unsafe void process(SByte[] values, Byte[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (SByte*)_columns[0].PtrRead + s;
            var pRes = (Byte*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base SByte to Byte form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(SByte* values, Byte* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// SByte input, Char output. With filter oids 4 and 9, the source bytes at offsets 4 and 9
        /// feed result chars 0 and 1.
        /// </summary>
        private unsafe void process(SByte[] values, Char[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (SByte*)_columns[0].PtrRead + s;
            var pRes = (Char*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// SByte to Char override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(SByte* values, Char* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// SByte input, Double output: each one-byte input produces an 8-byte result, so 100 rows
        /// write 800 bytes.
        /// </summary>
        private unsafe void process(SByte[] values, Double[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (SByte*)_columns[0].PtrRead + s;
            var pRes = (Double*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base SByte to Double form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(SByte* values, Double* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// SByte input, Single output; Count is set from _resLength once the call or loop returns,
        /// even if Op wrote a different number of rows.
        /// </summary>
        private unsafe void process(SByte[] values, Single[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (SByte*)_columns[0].PtrRead + s;
            var pRes = (Single*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// SByte to Single override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(SByte* values, Single* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// SByte input, Decimal output: one byte in, 16 bytes out per row.
        /// </summary>
        private unsafe void process(SByte[] values, Decimal[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (SByte*)_columns[0].PtrRead + s;
            var pRes = (Decimal*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], (pRes + i), 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base SByte to Decimal form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(SByte* values, Decimal* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Byte input, Int64 output. As in the other overloads, the unfiltered Op call receives
        /// _range.Length as an Int64 count.
        /// </summary>
        private unsafe void process(Byte[] values, Int64[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Byte*)_columns[0].PtrRead + s;
            var pRes = (Int64*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Byte to Int64 override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Byte* values, Int64* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Byte input, Int32 output. A column whose Count differs from _range.Length starts at
        /// _range.StartPosition; StartPosition 64 starts at byte 64.
        /// </summary>
        private unsafe void process(Byte[] values, Int32[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Byte*)_columns[0].PtrRead + s;
            var pRes = (Int32*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Byte to Int32 form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Byte* values, Int32* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Byte input, Int16 output: 1 byte read and 2 bytes written per row.
        /// </summary>
        private unsafe void process(Byte[] values, Int16[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Byte*)_columns[0].PtrRead + s;
            var pRes = (Int16*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Byte to Int16 override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Byte* values, Int16* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Byte input, SByte output, one byte on each side; filtered rows write consecutive result
        /// bytes whatever gaps lie between the oids.
        /// </summary>
        private unsafe void process(Byte[] values, SByte[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Byte*)_columns[0].PtrRead + s;
            var pRes = (SByte*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Byte to SByte form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Byte* values, SByte* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Byte input and output. For a filtered run, the loop bound is _resLength, so the filter
        /// column must hold at least that many entries.
        /// </summary>
        private unsafe void process(Byte[] values, Byte[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Byte*)_columns[0].PtrRead + s;
            var pRes = (Byte*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Byte to Byte override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Byte* values, Byte* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Byte input, Char output: 1 byte in, 2 bytes out per row.
        /// </summary>
        private unsafe void process(Byte[] values, Char[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Byte*)_columns[0].PtrRead + s;
            var pRes = (Char*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Byte to Char form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Byte* values, Char* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Byte input, Double output; with StartPosition 12 on a column longer than the range, the
        /// first Op input is byte 12 of the column.
        /// </summary>
        private unsafe void process(Byte[] values, Double[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Byte*)_columns[0].PtrRead + s;
            var pRes = (Double*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Byte to Double override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Byte* values, Double* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Byte input, Single output: 100 rows read 100 bytes and write 400.
        /// </summary>
        private unsafe void process(Byte[] values, Single[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Byte*)_columns[0].PtrRead + s;
            var pRes = (Single*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Byte to Single form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Byte* values, Single* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Byte input, Decimal output, 16 bytes per result written through pRes.
        /// </summary>
        private unsafe void process(Byte[] values, Decimal[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Byte*)_columns[0].PtrRead + s;
            var pRes = (Decimal*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], (pRes + i), 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Byte to Decimal override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Byte* values, Decimal* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Char input, Int64 output: source rows are 2 bytes, so s = 25 moves pValues 50 bytes in.
        /// </summary>
        private unsafe void process(Char[] values, Int64[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Char*)_columns[0].PtrRead + s;
            var pRes = (Int64*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Char to Int64 form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Char* values, Int64* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Char input, Int32 output. A filter turns off the StartPosition offset, so an oid of 0
        /// always reads the column's first Char.
        /// </summary>
        private unsafe void process(Char[] values, Int32[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Char*)_columns[0].PtrRead + s;
            var pRes = (Int32*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Char to Int32 override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Char* values, Int32* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Char input, Int16 output, both 2 bytes wide.
        /// </summary>
        private unsafe void process(Char[] values, Int16[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Char*)_columns[0].PtrRead + s;
            var pRes = (Int16*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Char to Int16 form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Char* values, Int16* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Char input, SByte output: 2 bytes in, 1 byte out per row.
        /// </summary>
        private unsafe void process(Char[] values, SByte[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Char*)_columns[0].PtrRead + s;
            var pRes = (SByte*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Char to SByte override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Char* values, SByte* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Char input, Byte output; filtered oids 1 and 3 read bytes 2 and 6 of the column.
        /// </summary>
        private unsafe void process(Char[] values, Byte[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Char*)_columns[0].PtrRead + s;
            var pRes = (Byte*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Char to Byte form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Char* values, Byte* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Char input and output. The unfiltered path writes _range.Length chars from result slot
        /// 0, so the result buffer is sized by the range, not by the source column.
        /// </summary>
        private unsafe void process(Char[] values, Char[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Char*)_columns[0].PtrRead + s;
            var pRes = (Char*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Char to Char override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Char* values, Char* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Char input, Double output: 2 bytes in, 8 bytes out per row.
        /// </summary>
        private unsafe void process(Char[] values, Double[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Char*)_columns[0].PtrRead + s;
            var pRes = (Double*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Char to Double form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Char* values, Double* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Char input, Single output; 100 rows read 200 bytes and write 400.
        /// </summary>
        private unsafe void process(Char[] values, Single[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Char*)_columns[0].PtrRead + s;
            var pRes = (Single*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Char to Single override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Char* values, Single* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Char input, Decimal output, 16 bytes per result.
        /// </summary>
        private unsafe void process(Char[] values, Decimal[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Char*)_columns[0].PtrRead + s;
            var pRes = (Decimal*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], (pRes + i), 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Char to Decimal form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Char* values, Decimal* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Double input, Int64 output, both 8 bytes wide; StartPosition 200 on a longer column puts
        /// pValues 1600 bytes in.
        /// </summary>
        private unsafe void process(Double[] values, Int64[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Double*)_columns[0].PtrRead + s;
            var pRes = (Int64*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Double to Int64 override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Double* values, Int64* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Double input, Int32 output: 8 bytes in, 4 out per row.
        /// </summary>
        private unsafe void process(Double[] values, Int32[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Double*)_columns[0].PtrRead + s;
            var pRes = (Int32*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Double to Int32 form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Double* values, Int32* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Double input, Int16 output. With filter oids 10 and 11, the calls read bytes 80 and 88
        /// and write result bytes 0 and 2.
        /// </summary>
        private unsafe void process(Double[] values, Int16[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Double*)_columns[0].PtrRead + s;
            var pRes = (Int16*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Double to Int16 override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Double* values, Int16* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Double input, SByte output, one byte per result.
        /// </summary>
        private unsafe void process(Double[] values, SByte[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Double*)_columns[0].PtrRead + s;
            var pRes = (SByte*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Double to SByte form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Double* values, SByte* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Double input, Byte output; a cancel stops only the filtered loop, and the unfiltered
        /// single call is not interrupted here.
        /// </summary>
        private unsafe void process(Double[] values, Byte[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Double*)_columns[0].PtrRead + s;
            var pRes = (Byte*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Double to Byte override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Double* values, Byte* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Double input, Char output: 8 bytes in, 2 bytes out per row.
        /// </summary>
        private unsafe void process(Double[] values, Char[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Double*)_columns[0].PtrRead + s;
            var pRes = (Char*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Double to Char form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Double* values, Char* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Double input and output. The source offset s applies only to pValues; results always
        /// begin at the first Double of the result column.
        /// </summary>
        private unsafe void process(Double[] values, Double[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Double*)_columns[0].PtrRead + s;
            var pRes = (Double*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Double to Double override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Double* values, Double* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Double input, Single output: 100 rows read 800 bytes and write 400.
        /// </summary>
        private unsafe void process(Double[] values, Single[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Double*)_columns[0].PtrRead + s;
            var pRes = (Single*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Double to Single form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Double* values, Single* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Double input, Decimal output: 8 bytes in, 16 bytes out per row.
        /// </summary>
        private unsafe void process(Double[] values, Decimal[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Double*)_columns[0].PtrRead + s;
            var pRes = (Decimal*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], (pRes + i), 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Double to Decimal override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Double* values, Decimal* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Single input, Int64 output: 4 bytes in, 8 out; StartPosition 50 on a longer column
        /// starts at byte 200.
        /// </summary>
        private unsafe void process(Single[] values, Int64[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Single*)_columns[0].PtrRead + s;
            var pRes = (Int64*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Single to Int64 form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Single* values, Int64* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Single input, Int32 output, both 4 bytes wide.
        /// </summary>
        private unsafe void process(Single[] values, Int32[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Single*)_columns[0].PtrRead + s;
            var pRes = (Int32*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Single to Int32 override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Single* values, Int32* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Single input, Int16 output; filtered oid 6 reads the Single at byte 24 of the column.
        /// </summary>
        private unsafe void process(Single[] values, Int16[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Single*)_columns[0].PtrRead + s;
            var pRes = (Int16*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Single to Int16 form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Single* values, Int16* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Single input, SByte output: 4 bytes in, 1 out per row.
        /// </summary>
        private unsafe void process(Single[] values, SByte[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Single*)_columns[0].PtrRead + s;
            var pRes = (SByte*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Single to SByte override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Single* values, SByte* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Single input, Byte output; Count becomes _resLength even if the loop stopped early on a
        /// cancel.
        /// </summary>
        private unsafe void process(Single[] values, Byte[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Single*)_columns[0].PtrRead + s;
            var pRes = (Byte*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Single to Byte form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Single* values, Byte* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Single input, Char output: 4 bytes in, 2 out per row.
        /// </summary>
        private unsafe void process(Single[] values, Char[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Single*)_columns[0].PtrRead + s;
            var pRes = (Char*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Single to Char override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Single* values, Char* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Single input, Double output; 100 rows read 400 bytes and write 800.
        /// </summary>
        private unsafe void process(Single[] values, Double[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Single*)_columns[0].PtrRead + s;
            var pRes = (Double*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Single to Double form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Single* values, Double* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Single input and output. With a column that holds exactly the range's rows, pValues is
        /// the column's own start pointer.
        /// </summary>
        private unsafe void process(Single[] values, Single[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Single*)_columns[0].PtrRead + s;
            var pRes = (Single*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Single to Single override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Single* values, Single* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Single input, Decimal output: 4 bytes in, 16 out per row.
        /// </summary>
        private unsafe void process(Single[] values, Decimal[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Single*)_columns[0].PtrRead + s;
            var pRes = (Decimal*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], (pRes + i), 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Single to Decimal form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Single* values, Decimal* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Decimal input, Int64 output: source rows are 16 bytes, so StartPosition 10 on a longer
        /// column starts 160 bytes in.
        /// </summary>
        private unsafe void process(Decimal[] values, Int64[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Decimal*)_columns[0].PtrRead + s;
            var pRes = (Int64*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Decimal to Int64 override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Decimal* values, Int64* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Decimal input, Int32 output: 16 bytes in, 4 out per row.
        /// </summary>
        private unsafe void process(Decimal[] values, Int32[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Decimal*)_columns[0].PtrRead + s;
            var pRes = (Int32*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Decimal to Int32 form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Decimal* values, Int32* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Decimal input, Int16 output; filtered oid 2 reads the Decimal at byte 32 of the column.
        /// </summary>
        private unsafe void process(Decimal[] values, Int16[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Decimal*)_columns[0].PtrRead + s;
            var pRes = (Int16*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Decimal to Int16 override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Decimal* values, Int16* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Decimal input, SByte output: 16 bytes in, 1 byte out per row.
        /// </summary>
        private unsafe void process(Decimal[] values, SByte[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Decimal*)_columns[0].PtrRead + s;
            var pRes = (SByte*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Decimal to SByte form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Decimal* values, SByte* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Decimal input, Byte output; an empty range on the unfiltered path passes count 0 to Op.
        /// </summary>
        private unsafe void process(Decimal[] values, Byte[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Decimal*)_columns[0].PtrRead + s;
            var pRes = (Byte*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Decimal to Byte override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Decimal* values, Byte* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Decimal input, Char output: 16 bytes in, 2 out per row.
        /// </summary>
        private unsafe void process(Decimal[] values, Char[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Decimal*)_columns[0].PtrRead + s;
            var pRes = (Char*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Decimal to Char form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Decimal* values, Char* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Decimal input, Double output; 100 rows read 1600 bytes and write 800.
        /// </summary>
        private unsafe void process(Decimal[] values, Double[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Decimal*)_columns[0].PtrRead + s;
            var pRes = (Double*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Decimal to Double override point; the base throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Decimal* values, Double* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Decimal input, Single output: 16 bytes in, 4 out per row.
        /// </summary>
        private unsafe void process(Decimal[] values, Single[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Decimal*)_columns[0].PtrRead + s;
            var pRes = (Single*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op(pValues + pRange[i], pRes + i, 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// The base Decimal to Single form throws NotSupportedException.
        /// </summary>
        internal virtual unsafe void Op(Decimal* values, Single* res, Int64 count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Decimal input and output, 16 bytes on each side; StartPosition 3 on a column longer than
        /// the range puts pValues 48 bytes in.
        /// </summary>
        private unsafe void process(Decimal[] values, Decimal[] res)
        {
            var filtered = _filterOids != null;

            var s = (filtered || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;

            var pValues = (Decimal*)_columns[0].PtrRead + s;
            var pRes = (Decimal*)_resultColumn.PtrRead;
            if (filtered)
            {
                var pRange = (Int64*)_filterOids.PtrRead;
                // Each filtered call passes count 1, so an override sees a single Decimal per call
                // here and the whole range in one call on the unfiltered path.
                for (var i = 0; i < _resLength && !_cancelled; i++)
                    Op((pValues + pRange[i]), (pRes + i), 1);
            }
            else
            {
                Op(pValues, pRes, _range.Length);
            }
            _resultColumn.Count = _resLength;
        }

        /// <summary>
        /// Decimal to Decimal override point; the base throws NotSupportedException, so process
        /// fails for this pair without an override.
        /// </summary>
        internal virtual unsafe void Op(Decimal* values, Decimal* res, Int64 count)
        {
            throw new NotSupportedException();
        }
    }
}
