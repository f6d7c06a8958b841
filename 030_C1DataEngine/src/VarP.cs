/*
 * Works out a per-group statistic from two running totals: the value that the Avg base class
 * threads through the acc parameter, and a sum of squared inputs that this class keeps on the side
 * in _acc2. Each of the eight result types (long, int, short, byte, char, double, float, decimal)
 * has the same set of methods. InitAccumulator resets _acc2. Sixteen Accumulate overloads, an
 * array slice and a pointer run for each of eight input element types, let the base update acc and
 * then add every value squared into the matching _acc2 member. ResultAccumulator returns
 * sumOfSquares / _curGroupLen minus the square of the base result, which is the population
 * variance when that base result is the group mean. Because _acc2 is a single instance field, one
 * group must go through Init, Accumulate and Result before the next group starts on the same
 * instance.
 */
namespace C1.DataEngine
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class VarP : Avg
    {
        /// <summary>
        /// Running sum of squares for the group in progress. Each result-type path reads and writes
        /// only its own member: longValue, intValue, shortValue, byteValue, charValue, doubleValue,
        /// floatValue or decimalValue. Only the InitAccumulator overloads assign this field, so one
        /// of them must run before any Accumulate or ResultAccumulator call on this instance.
        /// </summary>
        private any _acc2;

        /// <summary>
        /// Passes the source column, a single grouping column and the result column name to the
        /// base, then sets the label to "VarP". The next constructor differs only in taking a
        /// MultiColumn grouping.
        /// </summary>
        public VarP(ColumnImpl column, IColumn groupBy, string resultColumn)
            : base(column, groupBy, resultColumn)
        {
            _name = "VarP";
        }
        public VarP(ColumnImpl column, MultiColumn groupBy, string resultColumn)
            : base(column, groupBy, resultColumn)
        {
            _name = "VarP";
        }
        /// <summary>
        /// Relies on the base parameterless constructor and sets only the label, leaving column,
        /// grouping and result name to whatever that base constructor sets.
        /// </summary>
        public VarP()
        {
            _name = "VarP";
        }

        /// <summary>
        /// Lets the base initialize acc, then replaces _acc2 with a fresh any so that squares
        /// summed for an earlier group do not carry into this one. The int, short, byte, char,
        /// double, float and decimal versions below follow the same two steps.
        /// </summary>
        internal override void InitAccumulator(out long acc)
        {
            base.InitAccumulator(out acc);
            _acc2 = new any();
        }
        /// <summary>
        /// Reads values[offset] through values[offset + count - 1]. The base sees the same slice
        /// first, and the method returns exactly the acc the base produced, because the squares go
        /// only into _acc2. With count zero the loop adds nothing. Example: values {3, 4} add 9 +
        /// 16 = 25 to longValue.
        /// </summary>
        internal override long Accumulate(long acc, long[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            for (int i = 0; i < count; i++)
                _acc2.longValue += values[offset + i] * values[offset + i];
            return acc;
        }
        /// <summary>
        /// Pointer form over count consecutive longs. The end address is the start plus count * 8
        /// bytes, the size of a long, so a count of 3 stops 24 bytes past the start.
        /// </summary>
        internal unsafe override long Accumulate(long acc, long* values, long count)
        {
            // The base call has to come before the loop, because the loop advances the values
            // parameter itself. If the base were called afterwards it would receive the end
            // address and see no elements.
            acc = base.Accumulate(acc, values, count);
            long* valuesEnd = (long*)((byte*)values + count * 8);
            for (; values < valuesEnd; values++)
                _acc2.longValue += *values * *values;
            return acc;
        }
        internal override long Accumulate(long acc, int[] values, int offset, int count)
        {
            // Same slice contract as the long[] overload, with int inputs.
            acc = base.Accumulate(acc, values, offset, count);
            for (int i = 0; i < count; i++)
                _acc2.longValue += (long)values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override long Accumulate(long acc, int* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // Each int is 4 bytes, so the end address lies count * 4 bytes past the start.
            int* valuesEnd = (int*)((byte*)values + count * 4);
            for (; values < valuesEnd; values++)
                _acc2.longValue += (long)*values * *values;
            return acc;
        }
        internal override long Accumulate(long acc, short[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            for (int i = 0; i < count; i++)
                _acc2.longValue += values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override long Accumulate(long acc, short* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // Each short takes 2 bytes, hence count * 2 for the end address.
            short* valuesEnd = (short*)((byte*)values + count * 2);
            for (; values < valuesEnd; values++)
                _acc2.longValue += *values * *values;
            return acc;
        }
        internal override long Accumulate(long acc, byte[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            for (int i = 0; i < count; i++)
                _acc2.longValue += values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override long Accumulate(long acc, byte* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // byte pointers already step by one byte, so the end is simply values + count with no
            // scaling.
            byte* valuesEnd = values + count;
            for (; values < valuesEnd; values++)
                _acc2.longValue += *values * *values; ;
            return acc;
        }
        internal override long Accumulate(long acc, char[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            for (int i = 0; i < count; i++)
                _acc2.longValue += values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override long Accumulate(long acc, char* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // Each char is 2 bytes, so the end address lies count * 2 bytes past the start.
            char* valuesEnd = (char*)((byte*)values + count * 2);
            for (; values < valuesEnd; values++)
                _acc2.longValue += *values * *values;
            return acc;
        }
        internal override long Accumulate(long acc, double[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            for (int i = 0; i < count; i++)
                _acc2.longValue += (long)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override long Accumulate(long acc, double* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // doubles are 8 bytes wide, so the end address is count * 8 bytes past the start.
            double* valuesEnd = (double*)((byte*)values + count * 8);
            for (; values < valuesEnd; values++)
                _acc2.longValue += (long)(*values * *values);
            return acc;
        }
        internal override long Accumulate(long acc, float[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            for (int i = 0; i < count; i++)
                _acc2.longValue += (long)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override long Accumulate(long acc, float* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // Each float occupies 4 bytes, hence count * 4.
            float* valuesEnd = (float*)((byte*)values + count * 4);
            for (; values < valuesEnd; values++)
                _acc2.longValue += (long)(*values * *values);
            return acc;
        }
        internal override long Accumulate(long acc, decimal[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            for (int i = 0; i < count; i++)
                _acc2.longValue += (long)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override long Accumulate(long acc, decimal* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // Each decimal occupies 16 bytes, hence count * 16 for the end address.
            decimal* valuesEnd = (decimal*)((byte*)values + count * 16);
            for (; values < valuesEnd; values++)
                _acc2.longValue += (long)(*values * *values);
            return acc;
        }
        /// <summary>
        /// Computes sumOfSquares / _curGroupLen - src * src. The division is integral, since its
        /// result returns as long without a cast, so it truncates. Example with inputs 1, 2, 3, 4:
        /// longValue is 30, 30 / 4 = 7, and if the base returns 2 the result is 7 - 4 = 3. A
        /// _curGroupLen of zero makes this integer division throw DivideByZeroException.
        /// </summary>
        internal override long ResultAccumulator(long acc)
        {
            // src is whatever the base produces from the same acc. It is read before the
            // subtraction so that its square can be taken once.
            long src = base.ResultAccumulator(acc);
            return _acc2.longValue / _curGroupLen - src * src;
        }
        internal override void InitAccumulator(out int acc)
        {
            base.InitAccumulator(out acc);
            _acc2 = new any();
        }
        /// <summary>
        /// The square is formed in long. In an unchecked context the (int) cast keeps its low 32
        /// bits, and that value is added to intValue.
        /// </summary>
        internal override int Accumulate(int acc, long[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            for (int i = 0; i < count; i++)
                _acc2.intValue += (int)(values[offset + i] * values[offset + i]);
            return acc;
        }
        /// <summary>
        /// Pointer form over longs feeding intValue. The base is called first for the same reason
        /// as in the long-result path: the loop below moves values.
        /// </summary>
        internal unsafe override int Accumulate(int acc, long* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            long* valuesEnd = (long*)((byte*)values + count * 8);
            for (; values < valuesEnd; values++)
                _acc2.intValue += (int)(*values * *values);
            return acc;
        }
        internal override int Accumulate(int acc, int[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // Both int operands multiply in int arithmetic, and the product is added to intValue
            // directly.
            for (int i = 0; i < count; i++)
                _acc2.intValue += values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override int Accumulate(int acc, int* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // int elements are 4 bytes, so the end address lies count * 4 bytes past the start.
            int* valuesEnd = (int*)((byte*)values + count * 4);
            for (; values < valuesEnd; values++)
                _acc2.intValue += *values * *values; ;
            return acc;
        }
        internal override int Accumulate(int acc, short[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // short values are promoted to int, so each square fits: the largest is 1,073,741,824.
            for (int i = 0; i < count; i++)
                _acc2.intValue += values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override int Accumulate(int acc, short* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            short* valuesEnd = (short*)((byte*)values + count * 2);
            for (; values < valuesEnd; values++)
                _acc2.intValue += *values * *values;
            return acc;
        }
        internal override int Accumulate(int acc, byte[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // byte squares range from 0 to 65025 and are added to intValue as int.
            for (int i = 0; i < count; i++)
                _acc2.intValue += values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override int Accumulate(int acc, byte* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // No scaling is needed for byte pointers, because each element is one byte.
            byte* valuesEnd = values + count;
            for (; values < valuesEnd; values++)
                _acc2.intValue += *values * *values;
            return acc;
        }
        internal override int Accumulate(int acc, char[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // char values are promoted to int and multiplied in int arithmetic.
            for (int i = 0; i < count; i++)
                _acc2.intValue += values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override int Accumulate(int acc, char* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            char* valuesEnd = (char*)((byte*)values + count * 2);
            for (; values < valuesEnd; values++)
                _acc2.intValue += *values * *values;
            return acc;
        }
        internal override int Accumulate(int acc, double[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The (int) cast truncates the double square toward zero, so 2.25 contributes 2.
            for (int i = 0; i < count; i++)
                _acc2.intValue += (int)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override int Accumulate(int acc, double* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            double* valuesEnd = (double*)((byte*)values + count * 8);
            for (; values < valuesEnd; values++)
                _acc2.intValue += (int)(*values * *values);
            return acc;
        }
        internal override int Accumulate(int acc, float[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The float square is truncated toward zero by the (int) cast before it is added.
            for (int i = 0; i < count; i++)
                _acc2.intValue += (int)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override int Accumulate(int acc, float* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            float* valuesEnd = (float*)((byte*)values + count * 4);
            for (; values < valuesEnd; values++)
                _acc2.intValue += (int)(*values * *values);
            return acc;
        }
        internal override int Accumulate(int acc, decimal[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The decimal square is converted to int and its fraction is dropped. Converting a
            // decimal outside the int range throws OverflowException.
            for (int i = 0; i < count; i++)
                _acc2.intValue += (int)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override int Accumulate(int acc, decimal* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // decimal elements are 16 bytes, hence count * 16.
            decimal* valuesEnd = (decimal*)((byte*)values + count * 16);
            for (; values < valuesEnd; values++)
                _acc2.intValue += (int)(*values * *values);
            return acc;
        }
        /// <summary>
        /// intValue / _curGroupLen takes the wider type of the two operands, src * src is int, and
        /// the (int) cast narrows the difference back to the return type. Example: squares summing
        /// to 30 over a group of 4 with src 2 give 30 / 4 - 4 = 7 - 4 = 3.
        /// </summary>
        internal override int ResultAccumulator(int acc)
        {
            int src = base.ResultAccumulator(acc);
            return (int)(_acc2.intValue / _curGroupLen - src * src);
        }
        internal override void InitAccumulator(out short acc)
        {
            // The base resets acc, and _acc2 is replaced so that the shortValue sum starts over
            // for the new group.
            base.InitAccumulator(out acc);
            _acc2 = new any();
        }
        /// <summary>
        /// In an unchecked context the (short) cast keeps the low 16 bits of the long square. The
        /// compound += then adds in int and stores the result back into the short field. Example:
        /// 300 squared is 90000, which contributes 24464 (90000 - 65536).
        /// </summary>
        internal override short Accumulate(short acc, long[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            for (int i = 0; i < count; i++)
                _acc2.shortValue += (short)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override short Accumulate(short acc, long* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // long elements are 8 bytes, so the end address lies count * 8 bytes past the start.
            long* valuesEnd = (long*)((byte*)values + count * 8);
            for (; values < valuesEnd; values++)
                _acc2.shortValue += (short)(*values * *values); ;
            return acc;
        }
        internal override short Accumulate(short acc, int[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The int square is narrowed to short by the cast in the same way as the long version,
            // so 300 contributes 24464.
            for (int i = 0; i < count; i++)
                _acc2.shortValue += (short)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override short Accumulate(short acc, int* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            int* valuesEnd = (int*)((byte*)values + count * 4);
            for (; values < valuesEnd; values++)
                _acc2.shortValue += (short)(*values * *values);
            return acc;
        }
        internal override short Accumulate(short acc, short[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // short times short is computed as int, so the full square exists before the (short)
            // cast narrows it.
            for (int i = 0; i < count; i++)
                _acc2.shortValue += (short)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override short Accumulate(short acc, short* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            short* valuesEnd = (short*)((byte*)values + count * 2);
            for (; values < valuesEnd; values++)
                _acc2.shortValue += (short)(*values * *values);
            return acc;
        }
        internal override short Accumulate(short acc, byte[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // Byte squares up to 65025 are narrowed by the (short) cast. For example, 200 squared
            // is 40000, which becomes -25536 after keeping the low 16 bits in an unchecked
            // context.
            for (int i = 0; i < count; i++)
                _acc2.shortValue += (short)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override short Accumulate(short acc, byte* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // Byte pointers advance by one byte per element, so the end is values + count.
            byte* valuesEnd = values + count;
            for (; values < valuesEnd; values++)
                _acc2.shortValue += (short)(*values * *values);
            return acc;
        }
        internal override short Accumulate(short acc, char[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // char operands multiply as int, and the product is then narrowed to short.
            for (int i = 0; i < count; i++)
                _acc2.shortValue += (short)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override short Accumulate(short acc, char* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            char* valuesEnd = (char*)((byte*)values + count * 2);
            for (; values < valuesEnd; values++)
                _acc2.shortValue += (short)(*values * *values);
            return acc;
        }
        internal override short Accumulate(short acc, double[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The double square is converted to short by the cast. The fraction is dropped toward
            // zero, so 1.5 contributes 2.
            for (int i = 0; i < count; i++)
                _acc2.shortValue += (short)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override short Accumulate(short acc, double* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            double* valuesEnd = (double*)((byte*)values + count * 8);
            for (; values < valuesEnd; values++)
                _acc2.shortValue += (short)(*values * *values);
            return acc;
        }
        internal override short Accumulate(short acc, float[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The float square is converted to short, dropping the fraction toward zero.
            for (int i = 0; i < count; i++)
                _acc2.shortValue += (short)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override short Accumulate(short acc, float* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            float* valuesEnd = (float*)((byte*)values + count * 4);
            for (; values < valuesEnd; values++)
                _acc2.shortValue += (short)(*values * *values);
            return acc;
        }
        internal override short Accumulate(short acc, decimal[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The decimal square is converted to short. A value outside the short range throws
            // OverflowException on that conversion.
            for (int i = 0; i < count; i++)
                _acc2.shortValue += (short)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override short Accumulate(short acc, decimal* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // decimal elements are 16 bytes, hence count * 16.
            decimal* valuesEnd = (decimal*)((byte*)values + count * 16);
            for (; values < valuesEnd; values++)
                _acc2.shortValue += (short)(*values * *values);
            return acc;
        }
        /// <summary>
        /// Same formula as the wider paths. shortValue / _curGroupLen yields the wider type, and
        /// the (short) cast narrows the final difference. Example: shortValue 30, group length 4,
        /// src 2 gives 7 - 4 = 3.
        /// </summary>
        internal override short ResultAccumulator(short acc)
        {
            short src = base.ResultAccumulator(acc);
            return (short)(_acc2.shortValue / _curGroupLen - src * src);
        }
        internal override void InitAccumulator(out byte acc)
        {
            // _acc2 is replaced so that byteValue starts over for the new group.
            base.InitAccumulator(out acc);
            _acc2 = new any();
        }
        /// <summary>
        /// In an unchecked context the (byte) cast keeps the low 8 bits, and the compound +=
        /// narrows the running total back to byte as well, so the sum is kept modulo 256. Example:
        /// 20 squared is 400, which contributes 144 (400 - 256).
        /// </summary>
        internal override byte Accumulate(byte acc, long[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            for (int i = 0; i < count; i++)
                _acc2.byteValue += (byte)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override byte Accumulate(byte acc, long* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // The end address lies count * 8 bytes past the start, one long per 8 bytes.
            long* valuesEnd = (long*)((byte*)values + count * 8);
            for (; values < valuesEnd; values++)
                _acc2.byteValue += (byte)(*values * *values);
            return acc;
        }
        internal override byte Accumulate(byte acc, int[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The int square is reduced to its low 8 bits by the cast in an unchecked context, so
            // 16 squared (256) contributes 0.
            for (int i = 0; i < count; i++)
                _acc2.byteValue += (byte)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override byte Accumulate(byte acc, int* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            int* valuesEnd = (int*)((byte*)values + count * 4);
            for (; values < valuesEnd; values++)
                _acc2.byteValue += (byte)(*values * *values);
            return acc;
        }
        internal override byte Accumulate(byte acc, short[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // short values multiply as int, then the cast keeps the low 8 bits.
            for (int i = 0; i < count; i++)
                _acc2.byteValue += (byte)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override byte Accumulate(byte acc, short* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            short* valuesEnd = (short*)((byte*)values + count * 2);
            for (; values < valuesEnd; values++)
                _acc2.byteValue += (byte)(*values * *values);
            return acc;
        }
        internal override byte Accumulate(byte acc, byte[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // Even byte inputs are multiplied as int, so 16 squared is 256 before the (byte) cast
            // brings it to 0.
            for (int i = 0; i < count; i++)
                _acc2.byteValue += (byte)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override byte Accumulate(byte acc, byte* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // For byte pointers the element size is one, so the end is values + count.
            byte* valuesEnd = values + count;
            for (; values < valuesEnd; values++)
                _acc2.byteValue += (byte)(*values * *values);
            return acc;
        }
        internal override byte Accumulate(byte acc, char[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // char operands multiply as int before being narrowed to byte.
            for (int i = 0; i < count; i++)
                _acc2.byteValue += (byte)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override byte Accumulate(byte acc, char* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            char* valuesEnd = (char*)((byte*)values + count * 2);
            for (; values < valuesEnd; values++)
                _acc2.byteValue += (byte)(*values * *values);
            return acc;
        }
        internal override byte Accumulate(byte acc, double[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The double square is converted to byte, dropping the fraction toward zero, so 3.5
            // (12.25) contributes 12.
            for (int i = 0; i < count; i++)
                _acc2.byteValue += (byte)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override byte Accumulate(byte acc, double* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            double* valuesEnd = (double*)((byte*)values + count * 8);
            for (; values < valuesEnd; values++)
                _acc2.byteValue += (byte)(*values * *values);
            return acc;
        }
        internal override byte Accumulate(byte acc, float[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The float square is converted to byte, with its fraction dropped toward zero.
            for (int i = 0; i < count; i++)
                _acc2.byteValue += (byte)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override byte Accumulate(byte acc, float* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            float* valuesEnd = (float*)((byte*)values + count * 4);
            for (; values < valuesEnd; values++)
                _acc2.byteValue += (byte)(*values * *values);
            return acc;
        }
        internal override byte Accumulate(byte acc, decimal[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The decimal square is converted to byte. A value outside 0 to 255 throws
            // OverflowException on that conversion.
            for (int i = 0; i < count; i++)
                _acc2.byteValue += (byte)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override byte Accumulate(byte acc, decimal* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            decimal* valuesEnd = (decimal*)((byte*)values + count * 16);
            for (; values < valuesEnd; values++)
                _acc2.byteValue += (byte)(*values * *values);
            return acc;
        }
        /// <summary>
        /// byteValue / _curGroupLen is computed in the wider type, src * src is int, and the (byte)
        /// cast narrows the difference. Example: byteValue 30, group length 4, src 2 gives 7 - 4 =
        /// 3.
        /// </summary>
        internal override byte ResultAccumulator(byte acc)
        {
            byte src = base.ResultAccumulator(acc);
            return (byte)(_acc2.byteValue / _curGroupLen - src * src);
        }
        internal override void InitAccumulator(out char acc)
        {
            // _acc2 is replaced so that charValue starts over for the new group.
            base.InitAccumulator(out acc);
            _acc2 = new any();
        }
        /// <summary>
        /// In an unchecked context the (char) cast keeps the low 16 bits as an unsigned value, and
        /// += stores the running total back as char. Example: 300 squared, 90000, contributes
        /// 24464.
        /// </summary>
        internal override char Accumulate(char acc, long[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            for (int i = 0; i < count; i++)
                _acc2.charValue += (char)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override char Accumulate(char acc, long* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // long elements span 8 bytes, so the end address lies count * 8 bytes past the start.
            long* valuesEnd = (long*)((byte*)values + count * 8);
            for (; values < valuesEnd; values++)
                _acc2.charValue += (char)(*values * *values);
            return acc;
        }
        internal override char Accumulate(char acc, int[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The int square is narrowed to char, keeping its low 16 bits.
            for (int i = 0; i < count; i++)
                _acc2.charValue += (char)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override char Accumulate(char acc, int* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            int* valuesEnd = (int*)((byte*)values + count * 4);
            for (; values < valuesEnd; values++)
                _acc2.charValue += (char)(*values * *values);
            return acc;
        }
        internal override char Accumulate(char acc, short[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // short values are promoted to int and squared before the (char) narrowing.
            for (int i = 0; i < count; i++)
                _acc2.charValue += (char)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override char Accumulate(char acc, short* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            short* valuesEnd = (short*)((byte*)values + count * 2);
            for (; values < valuesEnd; values++)
                _acc2.charValue += (char)(*values * *values);
            return acc;
        }
        internal override char Accumulate(char acc, byte[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // Byte squares up to 65025 fit in char's range of 0 to 65535, so the cast does not
            // change them.
            for (int i = 0; i < count; i++)
                _acc2.charValue += (char)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override char Accumulate(char acc, byte* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // No scaling is needed for byte pointers.
            byte* valuesEnd = values + count;
            for (; values < valuesEnd; values++)
                _acc2.charValue += (char)(*values * *values);
            return acc;
        }
        internal override char Accumulate(char acc, char[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // char operands are promoted to int for the multiply, then the product is narrowed
            // back to char.
            for (int i = 0; i < count; i++)
                _acc2.charValue += (char)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override char Accumulate(char acc, char* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // Each char is 2 bytes, so the end address lies count * 2 bytes past the start.
            char* valuesEnd = (char*)((byte*)values + count * 2);
            for (; values < valuesEnd; values++)
                _acc2.charValue += (char)(*values * *values);
            return acc;
        }
        internal override char Accumulate(char acc, double[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The double square is converted to char, with its fraction dropped toward zero.
            for (int i = 0; i < count; i++)
                _acc2.charValue += (char)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override char Accumulate(char acc, double* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            double* valuesEnd = (double*)((byte*)values + count * 8);
            for (; values < valuesEnd; values++)
                _acc2.charValue += (char)(*values * *values);
            return acc;
        }
        internal override char Accumulate(char acc, float[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The float square is converted to char, with its fraction dropped toward zero.
            for (int i = 0; i < count; i++)
                _acc2.charValue += (char)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override char Accumulate(char acc, float* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            float* valuesEnd = (float*)((byte*)values + count * 4);
            for (; values < valuesEnd; values++)
                _acc2.charValue += (char)(*values * *values);
            return acc;
        }
        internal override char Accumulate(char acc, decimal[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The decimal square is converted to char. A value outside 0 to 65535 throws
            // OverflowException on that conversion.
            for (int i = 0; i < count; i++)
                _acc2.charValue += (char)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override char Accumulate(char acc, decimal* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            decimal* valuesEnd = (decimal*)((byte*)values + count * 16);
            for (; values < valuesEnd; values++)
                _acc2.charValue += (char)(*values * *values);
            return acc;
        }
        /// <summary>
        /// charValue is promoted for the division by _curGroupLen, src * src is computed as int,
        /// and the (char) cast narrows the difference. Example: charValue 30, group length 4, src 2
        /// gives 3, returned as the char with code 3.
        /// </summary>
        internal override char ResultAccumulator(char acc)
        {
            char src = base.ResultAccumulator(acc);
            return (char)(_acc2.charValue / _curGroupLen - src * src);
        }
        internal override void InitAccumulator(out double acc)
        {
            // _acc2 is replaced so that doubleValue starts over for the new group.
            base.InitAccumulator(out acc);
            _acc2 = new any();
        }
        internal override double Accumulate(double acc, long[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // long times long is evaluated in long and only then widened to double for the sum.
            for (int i = 0; i < count; i++)
                _acc2.doubleValue += values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override double Accumulate(double acc, long* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            long* valuesEnd = (long*)((byte*)values + count * 8);
            for (; values < valuesEnd; values++)
                _acc2.doubleValue += *values * *values;
            return acc;
        }
        internal override double Accumulate(double acc, int[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // Casting one operand to double first makes the whole multiply floating-point, so
            // 100000 squared is 1e10 exactly instead of an int product.
            for (int i = 0; i < count; i++)
                _acc2.doubleValue += (double)values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override double Accumulate(double acc, int* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            int* valuesEnd = (int*)((byte*)values + count * 4);
            for (; values < valuesEnd; values++)
                _acc2.doubleValue += (double)*values * *values;
            return acc;
        }
        internal override double Accumulate(double acc, short[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // short squares are computed in int, where every one fits, and then widened to double.
            for (int i = 0; i < count; i++)
                _acc2.doubleValue += values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override double Accumulate(double acc, short* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            short* valuesEnd = (short*)((byte*)values + count * 2);
            for (; values < valuesEnd; values++)
                _acc2.doubleValue += *values * *values;
            return acc;
        }
        internal override double Accumulate(double acc, byte[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // Byte squares lie between 0 and 65025 and are widened to double.
            for (int i = 0; i < count; i++)
                _acc2.doubleValue += values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override double Accumulate(double acc, byte* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            byte* valuesEnd = values + count;
            for (; values < valuesEnd; values++)
                _acc2.doubleValue += *values * *values;
            return acc;
        }
        internal override double Accumulate(double acc, char[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // char operands multiply as int, and the product is widened to double.
            for (int i = 0; i < count; i++)
                _acc2.doubleValue += values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override double Accumulate(double acc, char* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            char* valuesEnd = (char*)((byte*)values + count * 2);
            for (; values < valuesEnd; values++)
                _acc2.doubleValue += *values * *values;
            return acc;
        }
        internal override double Accumulate(double acc, double[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // Both operands are already double, so the square is formed in double and added
            // directly.
            for (int i = 0; i < count; i++)
                _acc2.doubleValue += (double)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override double Accumulate(double acc, double* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            double* valuesEnd = (double*)((byte*)values + count * 8);
            for (; values < valuesEnd; values++)
                _acc2.doubleValue += (double)(*values * *values);
            return acc;
        }
        internal override double Accumulate(double acc, float[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The product of two floats has type float and is widened to double only when it is
            // added.
            for (int i = 0; i < count; i++)
                _acc2.doubleValue += values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override double Accumulate(double acc, float* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            float* valuesEnd = (float*)((byte*)values + count * 4);
            for (; values < valuesEnd; values++)
                _acc2.doubleValue += *values * *values;
            return acc;
        }
        internal override double Accumulate(double acc, decimal[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The decimal square is computed in decimal, where a product beyond decimal's range
            // throws OverflowException, and is then converted to double.
            for (int i = 0; i < count; i++)
                _acc2.doubleValue += (double)(double)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override double Accumulate(double acc, decimal* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // Each decimal is 16 bytes, hence count * 16.
            decimal* valuesEnd = (decimal*)((byte*)values + count * 16);
            for (; values < valuesEnd; values++)
                _acc2.doubleValue += (double)(double)(*values * *values);
            return acc;
        }
        /// <summary>
        /// Here the division is floating-point. For inputs 1, 2, 3, 4 the sum 30 / 4 is 7.5, and
        /// with src 2.5 the result is 7.5 - 6.25 = 1.25. A _curGroupLen of zero gives infinity, or
        /// NaN when the sum is also zero, instead of throwing.
        /// </summary>
        internal override double ResultAccumulator(double acc)
        {
            double src = base.ResultAccumulator(acc);
            return (double)(_acc2.doubleValue / _curGroupLen - src * src);
        }
        internal override void InitAccumulator(out float acc)
        {
            // _acc2 is replaced so that floatValue starts over for the new group.
            base.InitAccumulator(out acc);
            _acc2 = new any();
        }
        internal override float Accumulate(float acc, long[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The square is formed in long and then converted to float, whose 24-bit significand
            // keeps only about seven significant digits.
            for (int i = 0; i < count; i++)
                _acc2.floatValue += values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override float Accumulate(float acc, long* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            long* valuesEnd = (long*)((byte*)values + count * 8);
            for (; values < valuesEnd; values++)
                _acc2.floatValue += *values * *values;
            return acc;
        }
        internal override float Accumulate(float acc, int[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // int times int is evaluated in int and then converted to float for the sum.
            for (int i = 0; i < count; i++)
                _acc2.floatValue += values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override float Accumulate(float acc, int* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            int* valuesEnd = (int*)((byte*)values + count * 4);
            for (; values < valuesEnd; values++)
                _acc2.floatValue += *values * *values;
            return acc;
        }
        internal override float Accumulate(float acc, short[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // short squares are computed in int and then converted to float.
            for (int i = 0; i < count; i++)
                _acc2.floatValue += values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override float Accumulate(float acc, short* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            short* valuesEnd = (short*)((byte*)values + count * 2);
            for (; values < valuesEnd; values++)
                _acc2.floatValue += *values * *values;
            return acc;
        }
        internal override float Accumulate(float acc, byte[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // Byte squares, at most 65025, convert to float exactly.
            for (int i = 0; i < count; i++)
                _acc2.floatValue += values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override float Accumulate(float acc, byte* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            byte* valuesEnd = values + count;
            for (; values < valuesEnd; values++)
                _acc2.floatValue += *values * *values;
            return acc;
        }
        internal override float Accumulate(float acc, char[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // char operands multiply as int, and the product is converted to float.
            for (int i = 0; i < count; i++)
                _acc2.floatValue += values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override float Accumulate(float acc, char* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            char* valuesEnd = (char*)((byte*)values + count * 2);
            for (; values < valuesEnd; values++)
                _acc2.floatValue += *values * *values;
            return acc;
        }
        internal override float Accumulate(float acc, double[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The square is computed in double and narrowed to float before it is added.
            for (int i = 0; i < count; i++)
                _acc2.floatValue += (float)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override float Accumulate(float acc, double* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            double* valuesEnd = (double*)((byte*)values + count * 8);
            for (; values < valuesEnd; values++)
                _acc2.floatValue += (float)(*values * *values);
            return acc;
        }
        internal override float Accumulate(float acc, float[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The float square is added to floatValue directly.
            for (int i = 0; i < count; i++)
                _acc2.floatValue += (float)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override float Accumulate(float acc, float* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            float* valuesEnd = (float*)((byte*)values + count * 4);
            for (; values < valuesEnd; values++)
                _acc2.floatValue += (float)(*values * *values);
            return acc;
        }
        internal override float Accumulate(float acc, decimal[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The decimal square is computed in decimal and converted to float before it is added.
            for (int i = 0; i < count; i++)
                _acc2.floatValue += (float)(float)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override float Accumulate(float acc, decimal* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // decimal elements are 16 bytes, hence count * 16.
            decimal* valuesEnd = (decimal*)((byte*)values + count * 16);
            for (; values < valuesEnd; values++)
                _acc2.floatValue += (float)(float)(*values * *values);
            return acc;
        }
        /// <summary>
        /// floatValue / _curGroupLen converts the group length to float, so the division is
        /// floating-point. Example: a sum of 30 over 4 values with src 2.5 gives 7.5 - 6.25 = 1.25.
        /// A zero length gives infinity or NaN.
        /// </summary>
        internal override float ResultAccumulator(float acc)
        {
            float src = base.ResultAccumulator(acc);
            return (float)(_acc2.floatValue / _curGroupLen - src * src);
        }
        internal override void InitAccumulator(out decimal acc)
        {
            // _acc2 is replaced so that decimalValue starts over for the new group.
            base.InitAccumulator(out acc);
            _acc2 = new any();
        }
        internal override decimal Accumulate(decimal acc, long[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The square is formed in long and then converted to decimal exactly, since every long
            // value fits in decimal.
            for (int i = 0; i < count; i++)
                _acc2.decimalValue += (decimal)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override decimal Accumulate(decimal acc, long* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            long* valuesEnd = (long*)((byte*)values + count * 8);
            for (; values < valuesEnd; values++)
                _acc2.decimalValue += (decimal)(*values * *values);
            return acc;
        }
        internal override decimal Accumulate(decimal acc, int[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // int times int is evaluated in int, and the result is then converted to decimal.
            for (int i = 0; i < count; i++)
                _acc2.decimalValue += (decimal)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override decimal Accumulate(decimal acc, int* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            int* valuesEnd = (int*)((byte*)values + count * 4);
            for (; values < valuesEnd; values++)
                _acc2.decimalValue += (decimal)(*values * *values);
            return acc;
        }
        internal override decimal Accumulate(decimal acc, short[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // short squares are computed in int and converted to decimal.
            for (int i = 0; i < count; i++)
                _acc2.decimalValue += (decimal)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override decimal Accumulate(decimal acc, short* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            short* valuesEnd = (short*)((byte*)values + count * 2);
            for (; values < valuesEnd; values++)
                _acc2.decimalValue += (decimal)(*values * *values);
            return acc;
        }
        internal override decimal Accumulate(decimal acc, byte[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // Byte squares between 0 and 65025 are converted to decimal exactly.
            for (int i = 0; i < count; i++)
                _acc2.decimalValue += (decimal)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override decimal Accumulate(decimal acc, byte* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            byte* valuesEnd = values + count;
            for (; values < valuesEnd; values++)
                _acc2.decimalValue += (decimal)(*values * *values);
            return acc;
        }
        internal override decimal Accumulate(decimal acc, char[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // char operands multiply as int before conversion to decimal.
            for (int i = 0; i < count; i++)
                _acc2.decimalValue += (decimal)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override decimal Accumulate(decimal acc, char* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            char* valuesEnd = (char*)((byte*)values + count * 2);
            for (; values < valuesEnd; values++)
                _acc2.decimalValue += (decimal)(*values * *values);
            return acc;
        }
        internal override decimal Accumulate(decimal acc, double[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The double square is converted to decimal. That conversion throws OverflowException
            // for NaN, infinity, or magnitudes beyond decimal's range.
            for (int i = 0; i < count; i++)
                _acc2.decimalValue += (decimal)(double)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override decimal Accumulate(decimal acc, double* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            double* valuesEnd = (double*)((byte*)values + count * 8);
            for (; values < valuesEnd; values++)
                _acc2.decimalValue += (decimal)(double)(*values * *values);
            return acc;
        }
        internal override decimal Accumulate(decimal acc, float[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // The float square goes through decimal conversion, which throws OverflowException for
            // NaN, infinity, or values too large for decimal.
            for (int i = 0; i < count; i++)
                _acc2.decimalValue += (decimal)(float)(values[offset + i] * values[offset + i]);
            return acc;
        }
        internal unsafe override decimal Accumulate(decimal acc, float* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            float* valuesEnd = (float*)((byte*)values + count * 4);
            for (; values < valuesEnd; values++)
                _acc2.decimalValue += (decimal)(float)(*values * *values);
            return acc;
        }
        internal override decimal Accumulate(decimal acc, decimal[] values, int offset, int count)
        {
            acc = base.Accumulate(acc, values, offset, count);
            // decimal times decimal stays in decimal. A product beyond decimal's range throws
            // OverflowException.
            for (int i = 0; i < count; i++)
                _acc2.decimalValue += values[offset + i] * values[offset + i];
            return acc;
        }
        internal unsafe override decimal Accumulate(decimal acc, decimal* values, long count)
        {
            acc = base.Accumulate(acc, values, count);
            // decimal elements are 16 bytes, so the end address lies count * 16 bytes past the
            // start.
            decimal* valuesEnd = (decimal*)((byte*)values + count * 16);
            for (; values < valuesEnd; values++)
                _acc2.decimalValue += *values * *values;
            return acc;
        }
        /// <summary>
        /// _curGroupLen is cast to decimal so that the division is decimal. For inputs 1, 2, 3, 4
        /// with src 2.5 the result is 30 / 4 - 6.25 = 7.5 - 6.25 = 1.25. A group length of zero
        /// makes the decimal division throw DivideByZeroException.
        /// </summary>
        internal override decimal ResultAccumulator(decimal acc)
        {
            decimal src = base.ResultAccumulator(acc);
            return _acc2.decimalValue / (decimal)_curGroupLen - src * src;
        }
    }
}
