/*
 * Performs element-wise subtraction of two typed column buffers into a result buffer. Each
 * overload handles one combination: here a double minus decimal case, and float minus long, int,
 * short or sbyte into various result types. Every overload reads the shared _allowNull flag to
 * pick one of two loops. When it is set, each operand column's AllowNull and NullValue sentinel
 * decide whether a row yields the result column's NullValue instead of a difference. Both loops
 * stop after count rows, or as soon as the shared _cancelled flag is seen set, leaving later
 * result entries as they were. The subtraction follows C# promotion for the operand pair, then an
 * explicit cast to the result element type.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Overrides of BinaryOperation's typed Op hooks. The base supplies _columns, _resultColumn,
	/// _allowNull and _cancelled, which every overload here reads and none writes.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class SubtractBinary : BinaryOperation
	{
		#region Virtual methods

		/// <summary>
		/// Subtracts decimal col2 from double col1 by first converting each decimal to double, so
		/// the arithmetic and its rounding happen in double before the (decimal) cast; for example
		/// 1.5 - 0.25m gives 1.25, then 1.25m. A double-to-decimal cast throws OverflowException
		/// for NaN, infinity or magnitudes beyond decimal's range, so such a row ends the call with
		/// an exception, with earlier rows already written.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count)
		{
            // _allowNull selects the checked loop. When it is false, no row is compared with any
            // sentinel and every row gets a computed difference.
            if (this._allowNull)
            {
                // _columns[0] describes col1 and _columns[1] describes col2. The flags and
                // sentinels are read once before the loop rather than per row.
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                // The 0 placeholder for a column without nulls is never compared, because the
                // allowNull test in the row condition short-circuits first.
                var nullValue1 = allowNull1 ? _columns[0].NullValue.doubleValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0;
                // The result sentinel is copied, not computed, for any row where either operand
                // holds its column's sentinel. With both column flags false, this loop gives the
                // same output as the plain one.
                var resNullValue  = _resultColumn.NullValue.decimalValue;
                // && binds tighter than ||, so a row counts as null when col1 allows null and
                // matches, or when col2 allows null and matches. Column 1 is compared with ==,
                // under which a NaN sentinel matches no row because NaN is unequal to itself.
                // Column 2 uses Equals, which for decimal agrees with ==.
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(col1[i] - (double)col2[i]);
            }
            else 
            {
                // The count bound and _cancelled are both re-tested before each row. A count of
                // zero or less writes nothing, and a count above any array's length throws
                // IndexOutOfRangeException when that index is reached.
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - (double)col2[i]);
            }
        }

		/// <summary>
		/// long col2 is implicitly converted to float, so the subtraction and its rounding happen
		/// in float; longs above 2^24 in magnitude can lose low digits, e.g. 16777217 becomes
		/// 16777216f. The (long) cast then truncates toward zero: 5.7f - 2 is 3.7f and stores 3,
		/// while -3.7f stores -3.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, long[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                // The result sentinel is read as longValue to match the long buffer; each overload
                // reads the NullValue member matching its own result element type.
                var resNullValue  = _resultColumn.NullValue.longValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
            }
            else 
            {
                // Plain path: no sentinel reads and no per-row comparisons, only the same cast
                // difference as the checked branch.
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// Same float arithmetic as the long-result overload, narrowed by (int), which drops the
		/// fraction toward zero: 10.9f - 3 = 7.9f stores 7. A float outside int's range has no
		/// specified int value when the cast is unchecked, and throws OverflowException when
		/// checked.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, int[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                var resNullValue  = _resultColumn.NullValue.intValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// Narrowing to short keeps only the truncated whole part, so only results from -32768 to
		/// 32767 come through as the difference; for example 100.25f - 40 = 60.25f stores 60.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, short[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                var resNullValue  = _resultColumn.NullValue.shortValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// -3.2f - 1 gives -4.2f, and (sbyte) truncates toward zero to -4; only whole parts from
		/// -128 to 127 fit the result.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, sbyte[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                var resNullValue  = _resultColumn.NullValue.sbyteValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// 300.5f - 50 = 250.5f stores 250; differences below zero or above 255 lie outside what a
		/// byte can hold as that difference.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, byte[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                var resNullValue  = _resultColumn.NullValue.byteValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// The float difference is truncated to a UTF-16 code unit: 70.9f - 5 = 65.9f becomes 65,
		/// the character 'A'. Only the operands are tested against sentinels, so a computed code
		/// unit equal to resNullValue is stored like any other.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, char[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                var resNullValue  = _resultColumn.NullValue.charValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// The subtraction is still done in float and only then widened to double, so the stored
		/// value carries float rounding: col1 0.1f with col2 0 stores about 0.100000001490116, not
		/// 0.1. No cast appears because float converts implicitly to double.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, double[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                var resNullValue  = _resultColumn.NullValue.doubleValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
            }
            else 
            {
                // Plain path with the same float-then-widen arithmetic as the checked branch.
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

		/// <summary>
		/// The (float) cast changes nothing on a float difference. Any rounding comes from
		/// converting col2 to float and from the float subtraction, e.g. 0f - 16777217 stores
		/// -16777216f.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, float[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                var resNullValue  = _resultColumn.NullValue.floatValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// The float difference goes to decimal through an explicit cast that throws
		/// OverflowException for NaN, infinity or values beyond decimal's range. Finite results
		/// keep about seven significant digits, e.g. 2.5f - 1 stores 1.5m.
		/// </summary>
		internal override void Op(float[] col1, long[] col2, decimal[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                var resNullValue  = _resultColumn.NullValue.decimalValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// int col2 also converts to float before subtracting, so ints beyond 2^24 in magnitude
		/// round: col2 16777217 becomes 16777216f, and 0f - col2 stores -16777216 rather than
		/// -16777217.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, long[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                // Sentinels are read once here, so every row of this call is tested against the
                // same values.
                var resNullValue  = _resultColumn.NullValue.longValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// Even with an int operand and an int result the work goes through float, and the cast
		/// truncates rather than floors: col1 1.75f with col2 4 gives -2.25f and stores -2, not -3.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, int[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                var resNullValue  = _resultColumn.NullValue.intValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// In-range results truncate as usual, e.g. 12.9f - 2 stores 10. Col1 32767.5f with col2 -1
		/// gives 32768.5f, past short's top value 32767, so a short cannot hold that difference.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, short[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                var resNullValue  = _resultColumn.NullValue.shortValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// Both null checks run before any arithmetic, so a sentinel row never reaches the cast;
		/// otherwise 127.9f - 0 truncates to 127, the largest value an sbyte holds.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, sbyte[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                var resNullValue  = _resultColumn.NullValue.sbyteValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// A negative difference such as 2f - 5 = -3f lies below byte's range; non-negative results
		/// up to 255 truncate as usual, e.g. 255.99f - 0 stores 255.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, byte[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                var resNullValue  = _resultColumn.NullValue.byteValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// Only differences whose whole part is from 0 to 65535 map to a code unit as themselves;
		/// 97.5f - 0 stores 97, 'a'.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, char[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                var resNullValue  = _resultColumn.NullValue.charValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// The float difference widens exactly to double, so the result holds float precision; int
		/// col2 values above 2^24 have already rounded when converted to float.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, double[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                var resNullValue  = _resultColumn.NullValue.doubleValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

		/// <summary>
		/// No rounding beyond the int-to-float conversion and the float subtraction itself; the
		/// cast only states the result type.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, float[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                var resNullValue  = _resultColumn.NullValue.floatValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// 0.1f - 0 converts to decimal as 0.1m because the float-to-decimal conversion keeps about
		/// seven significant digits. The double-result overload instead stores the full binary
		/// value of the float.
		/// </summary>
		internal override void Op(float[] col1, int[] col2, decimal[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                var resNullValue  = _resultColumn.NullValue.decimalValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// short col2 converts to float exactly, so any rounding comes only from the float
		/// subtraction; 40000.5f - (-5) = 40005.5f stores 40005.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, long[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : 0;
                var resNullValue  = _resultColumn.NullValue.longValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// When _columns[0] allows null and col1[i] equals its floatValue sentinel, the ||
		/// short-circuits and col2[i] is not examined for that row.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, int[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : 0;
                var resNullValue  = _resultColumn.NullValue.intValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// Even with a short operand and a short result, the subtraction runs in float: 1.5f - (-2)
		/// = 3.5f stores 3.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, short[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : 0;
                var resNullValue  = _resultColumn.NullValue.shortValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// -100.5f - 20 = -120.5f stores -120; -100.5f - 50 = -150.5f falls below sbyte's -128, so
		/// an sbyte cannot hold that difference.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, sbyte[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : 0;
                var resNullValue  = _resultColumn.NullValue.sbyteValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// Subtracting a negative short adds: 10.75f - (-5) = 15.75f stores 15.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, byte[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : 0;
                var resNullValue  = _resultColumn.NullValue.byteValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// 66.2f - 1 stores 65, 'A'. A col2 equal to its sentinel yields resNullValue whatever col1
		/// holds.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, char[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : 0;
                var resNullValue  = _resultColumn.NullValue.charValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// Both short and float values convert exactly into the float arithmetic, and widening to
		/// double adds nothing, so 1.25f - 3 stores exactly -1.75.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, double[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : 0;
                var resNullValue  = _resultColumn.NullValue.doubleValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

		/// <summary>
		/// Same arithmetic as the double-result overload, with only the stored type differing;
		/// 1.25f - 3 stores -1.75f.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, float[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : 0;
                var resNullValue  = _resultColumn.NullValue.floatValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// A non-sentinel NaN or infinity in col1 makes the decimal cast throw OverflowException.
		/// That stops the loop partway, with earlier rows already written.
		/// </summary>
		internal override void Op(float[] col1, short[] col2, decimal[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : 0;
                var resNullValue  = _resultColumn.NullValue.decimalValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (decimal)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// sbyte values convert to float exactly, but the difference still rounds in float before
		/// the long cast: 1e10f - 100 stores 10000000000, because float values near 1e10 are spaced
		/// 1024 apart.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, long[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : 0;
                var resNullValue  = _resultColumn.NullValue.longValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (long)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// 7f - (-3) = 10f stores 10, and 7f - 127 stores -120.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, int[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : 0;
                var resNullValue  = _resultColumn.NullValue.intValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (int)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (int)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// Truncation toward zero means -0.9f - 0 = -0.9f stores 0, not -1.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, short[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : 0;
                var resNullValue  = _resultColumn.NullValue.shortValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (short)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// Operands and result are both sbyte here but pass through float; 5.5f - (-128) = 133.5f
		/// exceeds sbyte's 127, so an sbyte cannot hold that difference.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, sbyte[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : 0;
                var resNullValue  = _resultColumn.NullValue.sbyteValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (sbyte)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// -0.5f - 0 truncates toward zero to 0, so negative differences greater than -1 still
		/// store 0.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, byte[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : 0;
                var resNullValue  = _resultColumn.NullValue.byteValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (byte)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// Null rows get the char sentinel as is; other rows store the truncated difference as a
		/// code unit, e.g. 48.7f - 0 stores 48, '0'.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, char[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : 0;
                var resNullValue  = _resultColumn.NullValue.charValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(col1[i] - col2[i]);
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (char)(col1[i] - col2[i]);
            }
        }

		/// <summary>
		/// A NaN col1 that is not matched as the column sentinel passes through: NaN minus any col2
		/// stores NaN in the double buffer without an exception.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, double[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : 0;
                var resNullValue  = _resultColumn.NullValue.doubleValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = col1[i] - col2[i];
            }
            else 
            {
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = col1[i] - col2[i];
            }
        }

		/// <summary>
		/// The float difference is stored directly; an infinite col1 minus any sbyte stays
		/// infinite, since no cast here can throw.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, float[] res, int count)
		{
            if (this._allowNull)
            {
                var allowNull1 = _columns[0].AllowNull;
                var allowNull2 = _columns[1].AllowNull;
                var nullValue1 = allowNull1 ? _columns[0].NullValue.floatValue : 0;
                var nullValue2 = allowNull2 ? _columns[1].NullValue.sbyteValue : 0;
                var resNullValue  = _resultColumn.NullValue.floatValue;
                for(int i = 0; i < count && !_cancelled; i++)
                    if (allowNull1 && nullValue1 == col1[i] || allowNull2 && nullValue2.Equals(col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (float)(col1[i] - col2[i]);
            }
            else 
            {
                // Plain path for the float result: every row up to count, or up to cancellation,
                // gets col1[i] - col2[i] with no sentinel test.
                for(int i = 0; i < count && !_cancelled; i++)
                    res[i] = (float)(col1[i] - col2[i]);
            }
        }

		#endregion
	}
}
