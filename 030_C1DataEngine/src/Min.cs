using System;
using System.Collections.Concurrent;
using System.Reflection;
using C1.DataEngine;

namespace C1.DataEngine
{
    #region MIN ==================================================================

    /// <summary>
    /// Adds no fields of its own: it passes the source, grouping and result columns straight to
    /// GroupOperation and supplies only the name and the per-type minimum kernels.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    class Min : GroupOperation
    {
        /// <summary>
        /// Each constructor forwards its arguments unchanged and then sets the base _name field to
        /// "Min"; the body runs after the base constructor, so this is the value the object is left
        /// with.
        /// </summary>
        public Min(Column column, Column groupBy, Column resultColumn) : base(column, groupBy, resultColumn) { _name = "Min"; }
        /// <summary>
        /// Same as the single-column form, but the grouping argument is a MultiColumn.
        /// </summary>
        public Min(Column column, MultiColumn groupBy, Column resultColumn) : base(column, groupBy, resultColumn) { _name = "Min"; }
        /// <summary>
        /// Takes column names instead of Column objects and passes no grouping argument.
        /// </summary>
        public Min(string column, string resultColumn) : base(column, resultColumn) { _name = "Min"; }


        #region 64 bits
        /// <summary>
        /// Int64.MaxValue is the identity for minimum: min(MaxValue, x) is x for any Int64 x. If a
        /// group gets no Accumulate calls, or only empty blocks, MaxValue is what comes out.
        /// </summary>
        internal override void InitAccumulator(out long acc)
        {
            acc = Int64.MaxValue;
        }

        /// <summary>
        /// Array-slice form: scans values[offset] through values[offset + count - 1] and keeps the
        /// smallest. With count zero or less the loop never runs and acc is returned as passed in.
        /// An offset or count reaching past the array throws IndexOutOfRangeException from the
        /// indexer. Example: acc = MaxValue, values {7, 3, 9}, offset 0, count 3 sets acc to 7,
        /// then 3, and keeps 3 because 9 is not smaller.
        /// </summary>
        internal override long Accumulate(long acc, Int64[] values, int offset, int count)
        {
            // The strict > test means an equal value never replaces acc, so on a tie the earlier
            // value stays.
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        /// <summary>
        /// Pointer form: walks values up to values + count with no bounds check, so the caller must
        /// guarantee count readable Int64s at that address. values is a by-value copy of the
        /// caller's pointer, so advancing it does not move the caller's pointer. A negative count
        /// puts the end before the start and the loop runs zero times.
        /// </summary>
        unsafe internal override long Accumulate(long acc, Int64* values, Int64 count)
        {
            for (Int64* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        /// <summary>
        /// Int32 elements widen to Int64 for both the comparison and the store, so every Int32
        /// value is held exactly. Example: acc = 10, values {-4, 2} returns -4.
        /// </summary>
        internal override long Accumulate(long acc, Int32[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override long Accumulate(long acc, Int32* values, Int64 count)
        {
            for (Int32* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        /// <summary>
        /// Int16 elements widen the same way; a block of them can lower acc no further than
        /// Int16.MinValue.
        /// </summary>
        internal override long Accumulate(long acc, Int16[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override long Accumulate(long acc, Int16* values, Int64 count)
        {
            for (Int16* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        /// <summary>
        /// Byte elements are unsigned, so a block of them can lower acc no further than 0, and a
        /// negative acc from an earlier block is kept.
        /// </summary>
        internal override long Accumulate(long acc, Byte[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override long Accumulate(long acc, Byte* values, Int64 count)
        {
            for (Byte* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        /// <summary>
        /// Char elements compare by their UTF-16 code unit, 0 to 65535, so 'A' (65) counts as
        /// smaller than 'a' (97).
        /// </summary>
        internal override long Accumulate(long acc, Char[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override long Accumulate(long acc, Char* values, Int64 count)
        {
            for (Char* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        /// <summary>
        /// acc is promoted to double for the test, and the winning element is cast to Int64 on
        /// store, which drops the fraction toward zero. Example: acc 5 and value 4.7 gives 5 &gt;
        /// 4.7, so acc becomes 4; value 5.3 leaves acc at 5; value -0.5 replaces it with 0. A NaN
        /// element makes the test false and is skipped.
        /// </summary>
        internal override long Accumulate(long acc, Double[] values, int offset, int count)
        {
            // Because the test runs on the untruncated double, a value can pass it and still store
            // the same integer: acc -3 and value -3.5 pass -3 > -3.5 and store (Int64)-3.5, which
            // is -3.
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Int64)values[offset + ii];
            return acc;
        }

        unsafe internal override long Accumulate(long acc, Double* values, Int64 count)
        {
            for (Double* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Int64)(*values);
            return acc;
        }

        /// <summary>
        /// Single elements follow the Double rule: the test is done in floating point and the
        /// winner is truncated toward zero only when stored.
        /// </summary>
        internal override long Accumulate(long acc, Single[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Int64)values[offset + ii];
            return acc;
        }

        unsafe internal override long Accumulate(long acc, Single* values, Int64 count)
        {
            for (Single* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Int64)(*values);
            return acc;
        }

        /// <summary>
        /// Decimal elements are converted to Int64 before the test as well as for the store, so the
        /// test sees the truncated value. Example: acc 5 and value 4.7m compare 5 &gt; 4 and store
        /// 4; acc -3 and value -3.5m compare -3 &gt; -3 and leave acc alone. A decimal outside the
        /// Int64 range makes the conversion throw OverflowException.
        /// </summary>
        internal override long Accumulate(long acc, Decimal[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > (Int64)values[offset + ii])
                    acc = (Int64)values[offset + ii];
            return acc;
        }

        /// <summary>
        /// Pointer counterpart of the Decimal slice form; a winning element is converted twice,
        /// once for the test and once for the store.
        /// </summary>
        unsafe internal override long Accumulate(long acc, Decimal* values, Int64 count)
        {
            for (Decimal* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > (Int64)(*values))
                    acc = (Int64)(*values);
            return acc;
        }
        #endregion

        #region 32 bits
        /// <summary>
        /// Int32 fold starts at Int32.MaxValue, which is also the result for a group with no
        /// values.
        /// </summary>
        internal override void InitAccumulator(out Int32 acc)
        {
            acc = Int32.MaxValue;
        }

        /// <summary>
        /// acc is promoted to Int64 for the test, so the comparison sees the full Int64 element
        /// before the (Int32) cast on store.
        /// </summary>
        internal override Int32 Accumulate(Int32 acc, Int64[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Int32)values[offset + ii];
            return acc;
        }

        unsafe internal override Int32 Accumulate(Int32 acc, Int64* values, Int64 count)
        {
            for (Int64* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Int32)(*values);
            return acc;
        }

        /// <summary>
        /// Same-type fold: both compare and store work on the values as they are.
        /// </summary>
        internal override Int32 Accumulate(Int32 acc, Int32[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        /// <summary>
        /// The (Int32) cast here converts Int32 to Int32 and changes nothing.
        /// </summary>
        unsafe internal override Int32 Accumulate(Int32 acc, Int32* values, Int64 count)
        {
            for (Int32* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Int32)(*values);
            return acc;
        }

        internal override Int32 Accumulate(Int32 acc, Int16[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Int32 Accumulate(Int32 acc, Int16* values, Int64 count)
        {
            for (Int16* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        /// <summary>
        /// Byte and Char elements always fit in Int32, so these overloads store them exactly.
        /// </summary>
        internal override Int32 Accumulate(Int32 acc, Byte[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Int32 Accumulate(Int32 acc, Byte* values, Int64 count)
        {
            for (Byte* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Int32)(*values);
            return acc;
        }

        internal override Int32 Accumulate(Int32 acc, Char[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Int32 Accumulate(Int32 acc, Char* values, Int64 count)
        {
            for (Char* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Int32)(*values);
            return acc;
        }

        /// <summary>
        /// Double elements: the test runs with acc promoted to double, the winner is truncated
        /// toward zero when stored, and NaN never passes the &gt; test.
        /// </summary>
        internal override Int32 Accumulate(Int32 acc, Double[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Int32)values[offset + ii];
            return acc;
        }

        unsafe internal override Int32 Accumulate(Int32 acc, Double* values, Int64 count)
        {
            for (Double* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Int32)(*values);
            return acc;
        }

        internal override Int32 Accumulate(Int32 acc, Single[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Int32)values[offset + ii];
            return acc;
        }

        unsafe internal override Int32 Accumulate(Int32 acc, Single* values, Int64 count)
        {
            for (Single* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Int32)(*values);
            return acc;
        }

        /// <summary>
        /// Decimal elements are converted to Int32 before the test: acc 7 and value 6.9m compare 7
        /// &gt; 6 and store 6. A decimal outside the Int32 range throws OverflowException on the
        /// conversion.
        /// </summary>
        internal override Int32 Accumulate(Int32 acc, Decimal[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > (Int32)values[offset + ii])
                    acc = (Int32)values[offset + ii];
            return acc;
        }

        unsafe internal override Int32 Accumulate(Int32 acc, Decimal* values, Int64 count)
        {
            for (Decimal* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > (Int32)(*values))
                    acc = (Int32)(*values);
            return acc;
        }
        #endregion

        #region 16 bits
        /// <summary>
        /// Int16 fold starts at Int16.MaxValue, 32767.
        /// </summary>
        internal override void InitAccumulator(out Int16 acc)
        {
            acc = Int16.MaxValue;
        }

        /// <summary>
        /// Wider integer elements are compared at their own width with acc promoted, so the test
        /// uses the full element value before the (Int16) cast on store.
        /// </summary>
        internal override Int16 Accumulate(Int16 acc, Int64[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Int16)values[offset + ii];
            return acc;
        }

        unsafe internal override Int16 Accumulate(Int16 acc, Int64* values, Int64 count)
        {
            for (Int64* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Int16)(*values);
            return acc;
        }

        internal override Int16 Accumulate(Int16 acc, Int32[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Int16)values[offset + ii];
            return acc;
        }

        unsafe internal override Int16 Accumulate(Int16 acc, Int32* values, Int64 count)
        {
            for (Int32* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Int16)(*values);
            return acc;
        }

        /// <summary>
        /// Same type: compare and store use the values as they are.
        /// </summary>
        internal override Int16 Accumulate(Int16 acc, Int16[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Int16 Accumulate(Int16 acc, Int16* values, Int64 count)
        {
            for (Int16* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        /// <summary>
        /// Byte elements (0 to 255) always fit in Int16, so the store needs no cast.
        /// </summary>
        internal override Int16 Accumulate(Int16 acc, Byte[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Int16 Accumulate(Int16 acc, Byte* values, Int64 count)
        {
            for (Byte* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        /// <summary>
        /// Char elements compare by code unit, up to 65535, against acc promoted to int; 'A' (65)
        /// replaces any acc above 65.
        /// </summary>
        internal override Int16 Accumulate(Int16 acc, Char[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Int16)values[offset + ii];
            return acc;
        }

        unsafe internal override Int16 Accumulate(Int16 acc, Char* values, Int64 count)
        {
            for (Char* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Int16)(*values);
            return acc;
        }

        /// <summary>
        /// Floating-point elements are compared in floating point and truncated toward zero when
        /// stored, as in the wider regions.
        /// </summary>
        internal override Int16 Accumulate(Int16 acc, Double[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Int16)values[offset + ii];
            return acc;
        }

        unsafe internal override Int16 Accumulate(Int16 acc, Double* values, Int64 count)
        {
            for (Double* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Int16)(*values);
            return acc;
        }

        internal override Int16 Accumulate(Int16 acc, Single[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Int16)values[offset + ii];
            return acc;
        }

        unsafe internal override Int16 Accumulate(Int16 acc, Single* values, Int64 count)
        {
            for (Single* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Int16)(*values);
            return acc;
        }

        /// <summary>
        /// Decimal elements are converted to Int16 before the test; a decimal whose truncated value
        /// is outside -32768..32767 throws OverflowException.
        /// </summary>
        internal override Int16 Accumulate(Int16 acc, Decimal[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > (Int16)values[offset + ii])
                    acc = (Int16)values[offset + ii];
            return acc;
        }

        unsafe internal override Int16 Accumulate(Int16 acc, Decimal* values, Int64 count)
        {
            for (Decimal* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > (Int16)(*values))
                    acc = (Int16)(*values);
            return acc;
        }
        #endregion

        #region 8 bits
        /// <summary>
        /// Byte fold starts at 255, so a group holding only 255 and a group with no values both
        /// yield 255.
        /// </summary>
        internal override void InitAccumulator(out Byte acc)
        {
            acc = Byte.MaxValue;
        }

        /// <summary>
        /// acc is promoted to the element type for the test, so any negative element counts as
        /// smaller than every Byte acc.
        /// </summary>
        internal override Byte Accumulate(Byte acc, Int64[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Byte)values[offset + ii];
            return acc;
        }

        unsafe internal override Byte Accumulate(Byte acc, Int64* values, Int64 count)
        {
            for (Int64* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Byte)(*values);
            return acc;
        }

        internal override Byte Accumulate(Byte acc, Int32[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Byte)values[offset + ii];
            return acc;
        }

        unsafe internal override Byte Accumulate(Byte acc, Int32* values, Int64 count)
        {
            for (Int32* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Byte)(*values);
            return acc;
        }

        internal override Byte Accumulate(Byte acc, Int16[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Byte)values[offset + ii];
            return acc;
        }

        unsafe internal override Byte Accumulate(Byte acc, Int16* values, Int64 count)
        {
            for (Int16* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Byte)(*values);
            return acc;
        }

        /// <summary>
        /// Same type: exact compare and store; a block of bytes can bring acc down to 0 but not
        /// below.
        /// </summary>
        internal override Byte Accumulate(Byte acc, Byte[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Byte Accumulate(Byte acc, Byte* values, Int64 count)
        {
            for (Byte* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        internal override Byte Accumulate(Byte acc, Char[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Byte)values[offset + ii];
            return acc;
        }

        unsafe internal override Byte Accumulate(Byte acc, Char* values, Int64 count)
        {
            for (Char* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Byte)(*values);
            return acc;
        }

        /// <summary>
        /// Floating-point elements: the test is done in floating point and the (Byte) cast on store
        /// truncates. Example: acc 10 and value 3.9 stores 3.
        /// </summary>
        internal override Byte Accumulate(Byte acc, Double[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Byte)values[offset + ii];
            return acc;
        }

        unsafe internal override Byte Accumulate(Byte acc, Double* values, Int64 count)
        {
            for (Double* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Byte)(*values);
            return acc;
        }

        internal override Byte Accumulate(Byte acc, Single[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Byte)values[offset + ii];
            return acc;
        }

        unsafe internal override Byte Accumulate(Byte acc, Single* values, Int64 count)
        {
            for (Single* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Byte)(*values);
            return acc;
        }

        /// <summary>
        /// Decimal elements are converted to Byte before the test; a decimal whose truncated value
        /// is outside 0..255 throws OverflowException, for example -1.5m, while -0.5m truncates to
        /// 0 and passes.
        /// </summary>
        internal override Byte Accumulate(Byte acc, Decimal[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > (Byte)values[offset + ii])
                    acc = (Byte)values[offset + ii];
            return acc;
        }

        unsafe internal override Byte Accumulate(Byte acc, Decimal* values, Int64 count)
        {
            for (Decimal* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > (Byte)(*values))
                    acc = (Byte)(*values);
            return acc;
        }
        #endregion

        #region 16 bit  character
        /// <summary>
        /// Char fold starts at Char.MaxValue, code unit 65535.
        /// </summary>
        internal override void InitAccumulator(out Char acc)
        {
            acc = Char.MaxValue;
        }

        /// <summary>
        /// Integer elements are compared with acc promoted to their type, so a negative Int64,
        /// Int32 or Int16 counts as smaller than any Char acc before the (Char) cast on store.
        /// </summary>
        internal override Char Accumulate(Char acc, Int64[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Char)values[offset + ii];
            return acc;
        }

        unsafe internal override Char Accumulate(Char acc, Int64* values, Int64 count)
        {
            for (Int64* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Char)(*values);
            return acc;
        }

        internal override Char Accumulate(Char acc, Int32[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Char)values[offset + ii];
            return acc;
        }

        unsafe internal override Char Accumulate(Char acc, Int32* values, Int64 count)
        {
            for (Int32* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Char)(*values);
            return acc;
        }

        internal override Char Accumulate(Char acc, Int16[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Char)values[offset + ii];
            return acc;
        }

        unsafe internal override Char Accumulate(Char acc, Int16* values, Int64 count)
        {
            for (Int16* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Char)(*values);
            return acc;
        }

        internal override Char Accumulate(Char acc, Byte[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Char)values[offset + ii];
            return acc;
        }

        unsafe internal override Char Accumulate(Char acc, Byte* values, Int64 count)
        {
            for (Byte* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Char)(*values);
            return acc;
        }

        /// <summary>
        /// Same type: an ordinal code-unit minimum, so for 'b', 'A', 'a' the result is 'A' (65).
        /// </summary>
        internal override Char Accumulate(Char acc, Char[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Char Accumulate(Char acc, Char* values, Int64 count)
        {
            for (Char* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        /// <summary>
        /// The test compares acc's code unit as a number against the double; the winner is stored
        /// through UInt16 and then Char, with the fraction truncated. Example: acc 'Z' (90) and
        /// value 65.8 stores 65, 'A'.
        /// </summary>
        internal override Char Accumulate(Char acc, Double[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Char)(UInt16)values[offset + ii];
            return acc;
        }

        unsafe internal override Char Accumulate(Char acc, Double* values, Int64 count)
        {
            for (Double* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Char)(UInt16)(*values);
            return acc;
        }

        internal override Char Accumulate(Char acc, Single[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Char)(UInt16)values[offset + ii];
            return acc;
        }

        unsafe internal override Char Accumulate(Char acc, Single* values, Int64 count)
        {
            for (Single* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Char)(UInt16)(*values);
            return acc;
        }

        /// <summary>
        /// Decimal elements are converted to Char before the test; a decimal whose truncated value
        /// is outside 0..65535 throws OverflowException.
        /// </summary>
        internal override Char Accumulate(Char acc, Decimal[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > (Char)values[offset + ii])
                    acc = (Char)values[offset + ii];
            return acc;
        }

        unsafe internal override Char Accumulate(Char acc, Decimal* values, Int64 count)
        {
            for (Decimal* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > (Char)(*values))
                    acc = (Char)(*values);
            return acc;
        }
        #endregion

        #region IEEE floating point
        /// <summary>
        /// The seed is Double.MaxValue, not PositiveInfinity, so a group whose values are all
        /// +Infinity yields Double.MaxValue, because Infinity is never below it.
        /// </summary>
        internal override void InitAccumulator(out Double acc)
        {
            acc = Double.MaxValue;
        }

        /// <summary>
        /// Integer elements convert implicitly to double for both compare and store; Int64 values
        /// beyond 2^53 in magnitude are rounded to the nearest double in the process.
        /// </summary>
        internal override Double Accumulate(Double acc, Int64[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Double Accumulate(Double acc, Int64* values, Int64 count)
        {
            for (Int64* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        internal override Double Accumulate(Double acc, Int32[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Double Accumulate(Double acc, Int32* values, Int64 count)
        {
            for (Int32* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        internal override Double Accumulate(Double acc, Int16[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Double Accumulate(Double acc, Int16* values, Int64 count)
        {
            for (Int16* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        internal override Double Accumulate(Double acc, Byte[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Double Accumulate(Double acc, Byte* values, Int64 count)
        {
            for (Byte* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        internal override Double Accumulate(Double acc, Char[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Double Accumulate(Double acc, Char* values, Int64 count)
        {
            for (Char* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        /// <summary>
        /// NaN elements are skipped because acc &gt; NaN is false. 0.0 and -0.0 compare equal, so
        /// whichever arrives first is kept.
        /// </summary>
        internal override Double Accumulate(Double acc, Double[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Double Accumulate(Double acc, Double* values, Int64 count)
        {
            for (Double* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        /// <summary>
        /// Single elements widen to double exactly.
        /// </summary>
        internal override Double Accumulate(Double acc, Single[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Double Accumulate(Double acc, Single* values, Int64 count)
        {
            for (Single* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        /// <summary>
        /// Decimal elements are converted to double, which can round them, and that rounded value
        /// is both compared and stored.
        /// </summary>
        internal override Double Accumulate(Double acc, Decimal[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > (Double)values[offset + ii])
                    acc = (Double)values[offset + ii];
            return acc;
        }

        unsafe internal override Double Accumulate(Double acc, Decimal* values, Int64 count)
        {
            for (Decimal* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > (Double)(*values))
                    acc = (Double)(*values);
            return acc;
        }
        #endregion

        #region IEEE 32 bit floating point
        /// <summary>
        /// Single fold starts at Single.MaxValue; as with Double, +Infinity and NaN elements leave
        /// it unchanged.
        /// </summary>
        internal override void InitAccumulator(out Single acc)
        {
            acc = Single.MaxValue;
        }

        /// <summary>
        /// Int64 elements convert implicitly to float, and values above 2^24 in magnitude round to
        /// the nearest float: 16777217 is compared and stored as 16777216.
        /// </summary>
        internal override Single Accumulate(Single acc, Int64[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Single Accumulate(Single acc, Int64* values, Int64 count)
        {
            for (Int64* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        internal override Single Accumulate(Single acc, Int32[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Single Accumulate(Single acc, Int32* values, Int64 count)
        {
            for (Int32* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        internal override Single Accumulate(Single acc, Int16[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Single Accumulate(Single acc, Int16* values, Int64 count)
        {
            for (Int16* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        internal override Single Accumulate(Single acc, Byte[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Single Accumulate(Single acc, Byte* values, Int64 count)
        {
            for (Byte* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        internal override Single Accumulate(Single acc, Char[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Single Accumulate(Single acc, Char* values, Int64 count)
        {
            for (Char* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        /// <summary>
        /// acc is promoted to double for the test and the winner is rounded to float on store, so a
        /// double slightly below acc can round to a float equal to acc.
        /// </summary>
        internal override Single Accumulate(Single acc, Double[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Single)values[offset + ii];
            return acc;
        }

        unsafe internal override Single Accumulate(Single acc, Double* values, Int64 count)
        {
            for (Double* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Single)(*values);
            return acc;
        }

        internal override Single Accumulate(Single acc, Single[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = (Single)values[offset + ii];
            return acc;
        }

        unsafe internal override Single Accumulate(Single acc, Single* values, Int64 count)
        {
            for (Single* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = (Single)(*values);
            return acc;
        }

        /// <summary>
        /// Decimal elements are converted to float for both the test and the store.
        /// </summary>
        internal override Single Accumulate(Single acc, Decimal[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > (Single)values[offset + ii])
                    acc = (Single)values[offset + ii];
            return acc;
        }

        unsafe internal override Single Accumulate(Single acc, Decimal* values, Int64 count)
        {
            for (Decimal* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > (Single)(*values))
                    acc = (Single)(*values);
            return acc;
        }
        #endregion

        #region DECIMAL
        /// <summary>
        /// Decimal fold starts at Decimal.MaxValue, about 7.9e28.
        /// </summary>
        internal override void InitAccumulator(out Decimal acc)
        {
            acc = Decimal.MaxValue;
        }

        /// <summary>
        /// Integer elements convert to decimal exactly, so the integer and Char overloads in this
        /// region compare and store with no rounding.
        /// </summary>
        internal override Decimal Accumulate(Decimal acc, Int64[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Decimal Accumulate(Decimal acc, Int64* values, Int64 count)
        {
            for (Int64* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        internal override Decimal Accumulate(Decimal acc, Int32[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Decimal Accumulate(Decimal acc, Int32* values, Int64 count)
        {
            for (Int32* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        internal override Decimal Accumulate(Decimal acc, Int16[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Decimal Accumulate(Decimal acc, Int16* values, Int64 count)
        {
            for (Int16* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        internal override Decimal Accumulate(Decimal acc, Byte[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Decimal Accumulate(Decimal acc, Byte* values, Int64 count)
        {
            for (Byte* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        /// <summary>
        /// Char elements convert to decimal by their code unit, so 'A' is held as 65.
        /// </summary>
        internal override Decimal Accumulate(Decimal acc, Char[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        unsafe internal override Decimal Accumulate(Decimal acc, Char* values, Int64 count)
        {
            for (Char* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }

        /// <summary>
        /// acc is converted to double for the test and the winner to decimal on store. A NaN
        /// element fails the test and is skipped. A double whose magnitude is beyond the decimal
        /// range, such as -1e30, passes the test and the (Decimal) conversion throws
        /// OverflowException.
        /// </summary>
        internal override Decimal Accumulate(Decimal acc, Double[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if ((Double)acc > values[offset + ii])
                    acc = (Decimal)values[offset + ii];
            return acc;
        }

        unsafe internal override Decimal Accumulate(Decimal acc, Double* values, Int64 count)
        {
            for (Double* pValuesEnd = values + count; values < pValuesEnd; values++)
                if ((Double)acc > *values)
                    acc = (Decimal)(*values);
            return acc;
        }

        /// <summary>
        /// acc is converted to float for the test; the seed Decimal.MaxValue becomes about 7.9e28f,
        /// so any finite float below that replaces it.
        /// </summary>
        internal override Decimal Accumulate(Decimal acc, Single[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if ((Single)acc > values[offset + ii])
                    acc = (Decimal)values[offset + ii];
            return acc;
        }

        unsafe internal override Decimal Accumulate(Decimal acc, Single* values, Int64 count)
        {
            for (Single* pValuesEnd = values + count; values < pValuesEnd; values++)
                if ((Single)acc > *values)
                    acc = (Decimal)(*values);
            return acc;
        }

        /// <summary>
        /// Decimal to decimal: exact compare and store. Example: acc MaxValue and values {2.50m,
        /// 2.5m} keeps 2.50m with its two decimal places, because the values are equal and the
        /// strict test never swaps in the second.
        /// </summary>
        internal override Decimal Accumulate(Decimal acc, Decimal[] values, int offset, int count)
        {
            for (int ii = 0; ii < count; ii++)
                if (acc > values[offset + ii])
                    acc = values[offset + ii];
            return acc;
        }

        /// <summary>
        /// Pointer counterpart; the caller must supply count readable decimals, 16 bytes each,
        /// starting at values.
        /// </summary>
        unsafe internal override Decimal Accumulate(Decimal acc, Decimal* values, Int64 count)
        {
            for (Decimal* pValuesEnd = values + count; values < pValuesEnd; values++)
                if (acc > *values)
                    acc = *values;
            return acc;
        }
        #endregion
    }
    #endregion
}
