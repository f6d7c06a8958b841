using System.Reflection;
using System.Reflection.Emit;

namespace C1.DataEngine
{
    /// <summary>
    /// Computes col1 % col2 row by row for each supported pair of input types and result type.
    /// Every overload works the same way. When _allowNull is set, a row becomes the result column's
    /// null marker if either input matches its own column's marker. Otherwise the row gets the
    /// remainder, converted to the result type. Rows are processed in order from 0 to count - 1,
    /// and the loop stops as soon as _cancelled is seen.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class ModBinary : BinaryOperation
    {
		/// <summary>
		/// The remainder is taken in long arithmetic because the byte divisor is promoted. Its
		/// magnitude is below 256, so the conversion to float is exact. A byte divisor of 0 that is
		/// not the null marker throws DivideByZeroException.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, float[] res, int count)
		{
			// When this is false, no row is tested against a marker. A value that equals a
			// column's marker is then used as ordinary data.
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				// A column that disallows nulls gets 0 here. Because of the allowNull0 && test,
				// this value is never compared against the data.
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				// As with the first column, this 0 is never compared when the column disallows
				// nulls.
				byte nullValue1 = allowNull1 ? _columns[1].NullValue.byteValue : (byte)0;
				// The result marker is read without consulting the result column's AllowNull. Null
				// rows always receive this value.
				float nullValue2 = _resultColumn.NullValue.floatValue;

				// Cancellation is checked before each row. Rows from the stop point up to count -
				// 1 keep whatever res already held.
				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = col1[i] % col2[i];}
			}
			else
			{
				// This path has the same cancellation rule as the nullable path, with no per-row
				// null tests.
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = col1[i] % col2[i];}
			}
		}
		internal override void Op(long[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				byte nullValue1 = allowNull1 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal nullValue2 = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = col1[i] % col2[i];}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = col1[i] % col2[i];}
			}
		}
		/// <summary>
		/// The char divisor is promoted to its UTF-16 code value. For example, 100 % 'A' is 100 %
		/// 65 = 35. The char '\0' has code 0, so it throws DivideByZeroException when it is not
		/// treated as null.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				// '\0' is only a placeholder for a column that disallows nulls. It is never
				// compared, because allowNull1 is false in that case.
				char nullValue1 = allowNull1 ? _columns[1].NullValue.charValue : '\0';
				long nullValue2 = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = col1[i] % col2[i];}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = col1[i] % col2[i];}
			}
		}
		/// <summary>
		/// The remainder's magnitude is below the char divisor, which is at most 65535. It
		/// therefore always fits in int, so this cast never changes the value.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				char nullValue1 = allowNull1 ? _columns[1].NullValue.charValue : '\0';
				int nullValue2 = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (int)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (int)(col1[i] % col2[i]);}
			}
		}
		/// <summary>
		/// A remainder can reach 65534, which is outside the range of short. In an unchecked
		/// context, 40000 becomes -25536.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				char nullValue1 = allowNull1 ? _columns[1].NullValue.charValue : '\0';
				short nullValue2 = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (short)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (short)(col1[i] % col2[i]);}
			}
		}
		/// <summary>
		/// A remainder outside -128..127 wraps when narrowed unchecked. For example, 200 becomes
		/// -56.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				char nullValue1 = allowNull1 ? _columns[1].NullValue.charValue : '\0';
				sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (sbyte)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (sbyte)(col1[i] % col2[i]);}
			}
		}
		/// <summary>
		/// A negative remainder, which takes the dividend's sign, wraps unchecked. For example, -1
		/// becomes 255.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				char nullValue1 = allowNull1 ? _columns[1].NullValue.charValue : '\0';
				byte nullValue2 = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (byte)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (byte)(col1[i] % col2[i]);}
			}
		}
		/// <summary>
		/// A negative remainder wraps to a high char code when converted unchecked. For example, -1
		/// becomes 65535.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				char nullValue1 = allowNull1 ? _columns[1].NullValue.charValue : '\0';
				char nullValue2 = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (char)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (char)(col1[i] % col2[i]);}
			}
		}
		internal override void Op(long[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				char nullValue1 = allowNull1 ? _columns[1].NullValue.charValue : '\0';
				double nullValue2 = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = col1[i] % col2[i];}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = col1[i] % col2[i];}
			}
		}
		/// <summary>
		/// The remainder's magnitude is below 65536, so float represents it exactly.
		/// </summary>
		internal override void Op(long[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				char nullValue1 = allowNull1 ? _columns[1].NullValue.charValue : '\0';
				float nullValue2 = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = col1[i] % col2[i];}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = col1[i] % col2[i];}
			}
		}
		internal override void Op(long[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				char nullValue1 = allowNull1 ? _columns[1].NullValue.charValue : '\0';
				decimal nullValue2 = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = col1[i] % col2[i];}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = col1[i] % col2[i];}
			}
		}
		/// <summary>
		/// The double null marker is compared with ==. A NaN marker never equals anything, so NaN
		/// rows are not treated as null by this test.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				double nullValue1 = allowNull1 ? _columns[1].NullValue.doubleValue : 0;
				long nullValue2 = _resultColumn.NullValue.longValue;

				// The long dividend is converted to double, so the remainder is a floating
				// remainder. For example, 7 % 2.5 = 1.5, which (long) then truncates to 1. A zero
				// divisor gives NaN instead of throwing. Dividends beyond 2^53 in magnitude lose
				// low bits before the remainder is taken.
				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (long)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (long)(col1[i] % col2[i]);}
			}
		}
		/// <summary>
		/// The double remainder is truncated toward zero when converted to int. For example, -7 %
		/// 2.5 = -2.0 gives -2.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				double nullValue1 = allowNull1 ? _columns[1].NullValue.doubleValue : 0;
				int nullValue2 = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (int)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (int)(col1[i] % col2[i]);}
			}
		}
		/// <summary>
		/// The double-to-short conversion drops the fraction. For example, 9 % 4.5 = 0 and 10 % 4.5
		/// = 1.0 give 0 and 1.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				double nullValue1 = allowNull1 ? _columns[1].NullValue.doubleValue : 0;
				short nullValue2 = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (short)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (short)(col1[i] % col2[i]);}
			}
		}
		internal override void Op(long[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				double nullValue1 = allowNull1 ? _columns[1].NullValue.doubleValue : 0;
				sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (sbyte)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (sbyte)(col1[i] % col2[i]);}
			}
		}
		internal override void Op(long[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				double nullValue1 = allowNull1 ? _columns[1].NullValue.doubleValue : 0;
				byte nullValue2 = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (byte)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (byte)(col1[i] % col2[i]);}
			}
		}
		internal override void Op(long[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				double nullValue1 = allowNull1 ? _columns[1].NullValue.doubleValue : 0;
				char nullValue2 = _resultColumn.NullValue.charValue;

				// The double remainder goes through ushort before char, so the char result holds
				// that 16-bit code. For example, 70 % 8.0 = 6.0 gives char code 6.
				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (char)((ushort)(col1[i] % col2[i]));}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (char)((ushort)(col1[i] % col2[i]));}
			}
		}
		/// <summary>
		/// The remainder is already double, so this cast only restates the type.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				double nullValue1 = allowNull1 ? _columns[1].NullValue.doubleValue : 0;
				double nullValue2 = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (double)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (double)(col1[i] % col2[i]);}
			}
		}
		/// <summary>
		/// The double remainder is rounded to the nearest float.
		/// </summary>
		internal override void Op(long[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				double nullValue1 = allowNull1 ? _columns[1].NullValue.doubleValue : 0;
				float nullValue2 = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (float)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (float)(col1[i] % col2[i]);}
			}
		}
		internal override void Op(long[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				double nullValue1 = allowNull1 ? _columns[1].NullValue.doubleValue : 0;
				decimal nullValue2 = _resultColumn.NullValue.decimalValue;

				// The explicit double-to-decimal conversion throws OverflowException when the
				// remainder is NaN, which happens with a zero divisor. It also throws when the
				// dividend is an infinity.
				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (decimal)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (decimal)(col1[i] % col2[i]);}
			}
		}
		/// <summary>
		/// The long dividend is converted to float first, and float holds integers exactly only up
		/// to 2^24. For example, 16777217 becomes 16777216, so 16777217 % 10f gives 6 rather than
		/// 7. A zero divisor yields NaN, not an exception.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				// The float null marker is compared with ==, so a NaN marker never matches any
				// row.
				float nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : 0;
				long nullValue2 = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (long)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (long)(col1[i] % col2[i]);}
			}
		}
		/// <summary>
		/// The float remainder is truncated toward zero when converted to int.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				float nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : 0;
				int nullValue2 = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (int)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (int)(col1[i] % col2[i]);}
			}
		}
		internal override void Op(long[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				float nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : 0;
				short nullValue2 = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (short)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (short)(col1[i] % col2[i]);}
			}
		}
		internal override void Op(long[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				float nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : 0;
				sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (sbyte)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (sbyte)(col1[i] % col2[i]);}
			}
		}
		internal override void Op(long[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				float nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : 0;
				byte nullValue2 = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (byte)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (byte)(col1[i] % col2[i]);}
			}
		}
		internal override void Op(long[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				float nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : 0;
				char nullValue2 = _resultColumn.NullValue.charValue;

				// This is the same ushort route as the double divisor case, applied to the float
				// remainder.
				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (char)((ushort)(col1[i] % col2[i]));}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (char)((ushort)(col1[i] % col2[i]));}
			}
		}
		/// <summary>
		/// The float remainder widens to double without any change in value.
		/// </summary>
		internal override void Op(long[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				float nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : 0;
				double nullValue2 = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = col1[i] % col2[i];}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = col1[i] % col2[i];}
			}
		}
		internal override void Op(long[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				float nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : 0;
				float nullValue2 = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (float)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (float)(col1[i] % col2[i]);}
			}
		}
		internal override void Op(long[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				float nullValue1 = allowNull1 ? _columns[1].NullValue.floatValue : 0;
				decimal nullValue2 = _resultColumn.NullValue.decimalValue;

				// The float remainder is widened to double and then converted to decimal. A zero
				// divisor produces NaN, and that conversion then throws OverflowException.
				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (decimal)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (decimal)(col1[i] % col2[i]);}
			}
		}
		/// <summary>
		/// == between a decimal marker and the decimal data compares numerically. For example, 2.0m
		/// equals 2m, so either form matches the marker.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : 0;
				long nullValue2 = _resultColumn.NullValue.longValue;

				// The decimal divisor is truncated to long before the remainder is taken, so the
				// fraction is dropped. For example, 7 % 2.9m is computed as 7 % 2 = 1. Any divisor
				// strictly between -1 and 1 truncates to 0, and the integer remainder then throws
				// DivideByZeroException. A divisor outside the long range makes the (long)
				// conversion throw OverflowException. If the divisor truncates to -1 and col1 is
				// long.MinValue, the remainder throws OverflowException.
				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (long)(col1[i] % (long)col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (long)(col1[i] % (long)col2[i]);}
			}
		}
		internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : 0;
				int nullValue2 = _resultColumn.NullValue.intValue;

				// The result takes the dividend's sign and never exceeds the dividend's magnitude.
				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (int)(col1[i] % (long)col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (int)(col1[i] % (long)col2[i]);}
			}
		}
		internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : 0;
				short nullValue2 = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (short)(col1[i] % (long)col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (short)(col1[i] % (long)col2[i]);}
			}
		}
		internal override void Op(long[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : 0;
				sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (sbyte)(col1[i] % (long)col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (sbyte)(col1[i] % (long)col2[i]);}
			}
		}
		internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : 0;
				byte nullValue2 = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (byte)(col1[i] % (long)col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (byte)(col1[i] % (long)col2[i]);}
			}
		}
		/// <summary>
		/// The long remainder is narrowed to char. A negative remainder wraps to a high code unit
		/// in an unchecked context.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : 0;
				char nullValue2 = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (char)(col1[i] % (long)col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (char)(col1[i] % (long)col2[i]);}
			}
		}
		/// <summary>
		/// The integer remainder converts to double exactly while its magnitude stays within 2^53.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : 0;
				double nullValue2 = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (double)(col1[i] % (long)col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (double)(col1[i] % (long)col2[i]);}
			}
		}
		internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : 0;
				float nullValue2 = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (float)(col1[i] % (long)col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (float)(col1[i] % (long)col2[i]);}
			}
		}
		/// <summary>
		/// The remainder is taken in decimal arithmetic, so the divisor's fraction is kept.
		/// </summary>
		internal override void Op(long[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				long nullValue0 = allowNull0 ? _columns[0].NullValue.longValue : 0;
				decimal nullValue1 = allowNull1 ? _columns[1].NullValue.decimalValue : 0;
				decimal nullValue2 = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = col1[i] % col2[i];}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = col1[i] % col2[i];}
			}
		}
		/// <summary>
		/// The int dividend is promoted to long, so int.MinValue % -1L evaluates to 0 instead of
		/// overflowing.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
				long nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : 0;
				long nullValue2 = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (long)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (long)(col1[i] % col2[i]);}
			}
		}
		/// <summary>
		/// |col1 % col2| is never larger than |col1|, so the long remainder always fits back into
		/// int.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
				long nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : 0;
				int nullValue2 = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (int)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (int)(col1[i] % col2[i]);}
			}
		}
		/// <summary>
		/// This is bounded by the int dividend, which can exceed short. For example, 40000 % 50000
		/// = 40000 wraps to -25536 in an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
				long nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : 0;
				short nullValue2 = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (short)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (short)(col1[i] % col2[i]);}
			}
		}
		/// <summary>
		/// Narrowing to sbyte wraps remainders outside -128..127 in an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
				long nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : 0;
				sbyte nullValue2 = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (sbyte)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (sbyte)(col1[i] % col2[i]);}
			}
		}
		/// <summary>
		/// A negative remainder becomes a large byte when narrowed unchecked. For example, -7 % 4 =
		/// -3 gives 253.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				int nullValue0 = allowNull0 ? _columns[0].NullValue.intValue : 0;
				long nullValue1 = allowNull1 ? _columns[1].NullValue.longValue : 0;
				byte nullValue2 = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{if ((allowNull0 && nullValue0 == col1[i]) || (allowNull1 && nullValue1 == col2[i])) res[i] = nullValue2;
				else res[i] = (byte)(col1[i] % col2[i]);}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{res[i] = (byte)(col1[i] % col2[i]);}
			}
		}
    }
}
