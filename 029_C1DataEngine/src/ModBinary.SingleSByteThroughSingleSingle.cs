/*
 * Computes the element-wise remainder of a float column divided by a second column of sbyte, byte,
 * char, double or float values, with one overload for each pair of divisor type and result type.
 * Each overload reads the first count elements of col1 and col2 and writes res at the same
 * indices. When the operation-level _allowNull is set, it reads the null sentinels of _columns[0],
 * _columns[1] and _resultColumn once before the loop, and any row whose operand equals its
 * nullable column's sentinel gets the result sentinel instead of a remainder. Otherwise every row
 * is computed directly. The remainder is taken in float arithmetic, or in double arithmetic when
 * the divisor is double, and is then cast to the result type.
 */
using System.Reflection;

namespace C1.DataEngine
{
	/// <summary>
	/// Binary mod operation.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ModBinary : BinaryOperation
	{
		#region Abstract methods implementation

		/// <summary>
		/// Remainder of float by sbyte, into int. The sbyte divisor is widened to float, so the
		/// remainder is a float whose sign follows col1 and whose magnitude is below the divisor's:
		/// 7.5f % 2 gives 1.5f, which the int cast truncates to 1, and -7.5f % 2 gives -1.5f, which
		/// becomes -1. A zero divisor yields NaN rather than an exception, and converting NaN to
		/// int gives no meaningful remainder.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, int[] res, int count)
		{
			// _allowNull is the operation-wide switch. When it is false no sentinel is read or
			// compared, so an input equal to a column's null sentinel is divided like any other
			// number.
			if (_allowNull)
			{
				// Per-column flags narrow the check further: a column that does not allow nulls is
				// never compared, even when the operation allows nulls.
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				// The sentinel is read only for a nullable column. The default fallback is never
				// compared, because the && in the loop stops at the false flag first.
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				// The divisor column gets the same guard. For the equality test, the sbyte
				// sentinel and col2[i] are both promoted to int.
				sbyte null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
				// The result column's sentinel is read whatever the input flags are, since any
				// flagged row writes it.
				int nullRes = _resultColumn.NullValue.intValue;

				// && binds tighter than ||, so a row counts as null when either nullable operand
				// equals its sentinel, and one match is enough. Equality is exact, and a NaN
				// sentinel never compares equal to anything, including itself.
				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (int)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Same scheme as the int overload, with a short result. The sbyte divisor keeps the
		/// remainder's magnitude below 128, so a finite remainder always truncates into short's
		/// range.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				sbyte null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
				short nullRes = _resultColumn.NullValue.shortValue;

				// Each iteration decides null or value independently, so flagged and computed rows
				// can interleave freely in res.
				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (short)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Narrowing to sbyte: with an sbyte divisor the remainder's magnitude is below 128, so a
		/// finite remainder truncates into -127..127, which sbyte holds. For example, 100.9f % -128
		/// stays 100.9f and stores 100.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				sbyte null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
				// The result sentinel is read as sbyte to match res. It is independent of null1
				// and null2.
				sbyte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Byte result: non-negative col1 values give non-negative remainders below 128, which
		/// truncate into byte's range. For example, 9.8f % 4 is 1.8f and stores 1.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				sbyte null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
				byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (byte)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Char result: the truncated remainder is stored as a UTF-16 code value. For example,
		/// 70.0f % 100 is 70f and stores the char with code 70.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				sbyte null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
				// Flagged rows receive this char sentinel unchanged.
				char nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (char)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Double result: the float remainder widens exactly to double, so no cast is written. For
		/// example, 5.25f % 2 stores 1.25.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				sbyte null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
				double nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = col1[i] % col2[i];
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
		}

		/// <summary>
		/// Float result: the remainder is already float, so the cast has no effect and the value is
		/// stored unchanged, including NaN when the divisor is zero.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				sbyte null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
				float nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (float)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Decimal result: the float remainder is converted to decimal, and the inner float cast
		/// does not change it. Converting NaN or an infinity to decimal throws OverflowException,
		/// so a zero divisor in a row not flagged null stops the loop with earlier rows already
		/// written.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				sbyte null2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
				decimal nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (decimal)(float)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// First overload with a byte divisor, here into long. The byte widens to float and keeps
		/// the remainder's magnitude below 255, so any finite result fits long. For example,
		/// 1000.5f % 255 is 235.5f, stored as 235.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				// Null rows are tested before dividing, so a divisor equal to the sentinel is
				// never used in a remainder.
				byte null2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
				long nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (long)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Int result with a byte divisor: truncation toward zero keeps col1's sign. For example,
		/// -300.7f % 7 gives about -6.7f and stores -6.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				byte null2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
				int nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (int)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Short result: the remainder's magnitude stays below 255, so a finite remainder always
		/// truncates into short's range.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				byte null2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
				short nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (short)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Sbyte result: a byte divisor allows remainders up to 254, and finite remainders within
		/// -128..127 truncate to the same integer. For example, 50.5f % 200 stays 50.5f and stores
		/// 50.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				byte null2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
				sbyte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Byte into byte: a non-negative col1 gives a remainder from 0 up to just under the
		/// divisor, which byte holds. For example, 260f % 255 gives 5f and stores 5.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				byte null2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
				byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (byte)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Char result with a byte divisor: a non-negative finite remainder truncates to a code
		/// below 255.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				byte null2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
				char nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (char)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Double result: the float remainder widens exactly. For example, 2.5f % 1 stores 0.5.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				byte null2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
				double nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = col1[i] % col2[i];
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
		}

		/// <summary>
		/// Float result: the remainder is already float, so the cast changes nothing.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				byte null2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
				float nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (float)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Decimal result: the float remainder goes to decimal. A zero byte divisor in a row not
		/// flagged null produces NaN, and converting it throws OverflowException.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				byte null2 = allowNull2 ? _columns[1].NullValue.byteValue : default(byte);
				decimal nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (decimal)(float)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Char divisor, long result: the char's UTF-16 code value is widened to float and used as
		/// the divisor, so 'A' divides by 65. For example, 200.0f % 'A' gives 5f and stores 5.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				// The char sentinel and col2[i] are compared by code value.
				char null2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
				long nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (long)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Int result: the divisor's code keeps the remainder's magnitude below 65535, well inside
		/// int, and the cast truncates toward zero.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				char null2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
				int nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (int)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Short result: a char divisor allows remainders up to 65534, and finite remainders within
		/// -32768..32767 truncate to the same integer.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				char null2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
				short nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (short)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Sbyte result: finite remainders within -128..127 truncate to the same integer. For
		/// example, 10.9f % 'A' stays 10.9f and stores 10.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				char null2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
				sbyte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Byte result: non-negative finite remainders below 256 truncate into byte's range.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				char null2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
				byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (byte)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Char to char: the division is still done in float arithmetic, not as an integer. With
		/// col1 7.9f and a divisor of code 3, the remainder is about 1.9f, stored as code 1.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				char null2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
				char nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (char)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Double result: the float remainder widens exactly to double.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				char null2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
				double nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = col1[i] % col2[i];
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
		}

		/// <summary>
		/// Float result: the cast leaves the float remainder unchanged.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				char null2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
				float nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (float)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Decimal result: a divisor with code zero yields NaN, and converting it to decimal throws
		/// OverflowException for a row not flagged null.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				char null2 = allowNull2 ? _columns[1].NullValue.charValue : default(char);
				decimal nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (decimal)(float)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Double divisor: col1 is widened to double and the remainder is computed in double, so
		/// float rounding in col1 can leave a remainder where exact decimal values would give none.
		/// For example, 0.1f % 0.05 gives about 1.49e-9, not zero, and the long cast truncates it
		/// to 0.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				// null2 is read as double to match col2, and the comparison is exact double
				// equality.
				double null2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
				long nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (long)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Int result: with a double divisor, the remainder's magnitude is below both that of col1
		/// and that of col2. For example, 5.5f % 1e10 returns 5.5 unchanged and the cast stores 5.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				double null2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
				int nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (int)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Short result: the double remainder is truncated toward zero before narrowing. For
		/// example, -9.75f % 4.0 gives -1.75 and stores -1.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				double null2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
				short nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (short)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Sbyte result: a finite remainder within -128..127 truncates to the same integer.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				double null2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
				sbyte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Byte result: a non-negative finite remainder below 256 keeps its integer part.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				double null2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
				byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (byte)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Char result: the truncated double remainder becomes the stored code value.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				double null2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
				char nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (char)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Double result: the explicit double cast is an identity, because the remainder is already
		/// double.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				double null2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
				double nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (double)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (double)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Float result: here the cast does narrow, rounding the double remainder to the nearest
		/// float. The 1.49e-9 remainder of 0.1f % 0.05 is kept as a float close to that value.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				double null2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
				float nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (float)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Decimal result: the remainder is already double. A zero divisor produces NaN, and
		/// converting it throws OverflowException in a row not flagged null.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				double null2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
				decimal nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (decimal)(double)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(double)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Float divisor: both operands are float, and a floating-point remainder is always exactly
		/// representable, so no rounding happens before the cast. For example, 7.5f % 2.5f is 0 and
		/// stores 0.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				// Both sentinels are floats, and either column's sentinel alone flags the row.
				float null2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
				long nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (long)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Int result: the remainder truncates toward zero. For example, 10f % 3f is 1f and stores
		/// 1.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				float null2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
				int nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (int)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Short result: finite remainders within -32768..32767 truncate to the same integer.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				float null2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
				short nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (short)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Sbyte result: finite remainders within -128..127 truncate to the same integer. For
		/// example, -5.5f % 2f gives -1.5f and stores -1.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				float null2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
				sbyte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Byte result: non-negative finite remainders below 256 keep their integer part.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				float null2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
				byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (byte)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Char result: the truncated float remainder becomes the stored code value.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				float null2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
				char nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (char)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] % col2[i]);
		}

		/// <summary>
		/// Double result: the float remainder widens exactly, so res holds the same number that
		/// col1 % col2 produced in float.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				float null2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
				double nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = col1[i] % col2[i];
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
		}

		/// <summary>
		/// Float result: the cast is an identity. NaN from a zero divisor or an infinite col1 is
		/// stored as is in rows not flagged null.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull, allowNull2 = _columns[1].AllowNull;
				float null1 = allowNull1 ? _columns[0].NullValue.floatValue : default(float);
				float null2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
				float nullRes = _resultColumn.NullValue.floatValue;

				// Only indices below count are written, so later elements of res keep their
				// previous contents. An array shorter than count raises IndexOutOfRangeException
				// partway through the loop.
				for (int i = 0; i < count; i++)
					if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
						res[i] = nullRes;
					else
						res[i] = (float)(col1[i] % col2[i]);
			}
			else
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] % col2[i]);
		}

		#endregion
	}

}
