/*
 * Adds two column buffers row by row into a third buffer. There is one Op override per pairing of
 * operand and result element types; this part covers Int16 paired with char, double, Single and
 * decimal, and sbyte paired with Int64. Every override reads the same inherited state: _allowNull
 * picks between a sentinel-aware loop and a plain loop, _columns[0] and _columns[1] describe the
 * two operands, _resultColumn supplies the result sentinel, and _cancelled is polled before each
 * row. The caller must pass arrays holding at least count elements. Only res is written, and rows
 * past the point of cancellation keep whatever they held before.
 */
using System;
using System.Reflection;

using C1.DataEngine;

namespace C1.DataEngine
{
	#region Additions
	/// <summary>
	/// Overrides the typed Op hooks of BinaryOperation for addition. The override used at a call
	/// site is chosen from the static array types passed, so a new type pairing needs its own
	/// override with exactly matching parameter types.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// Int16 and char both promote to int, so the sum is exact before the implicit widening to
		/// decimal. For example, 5 + 'A' (code unit 65) gives 70 and is stored as 70m.
		/// </summary>
		internal override void Op(Int16[] col1, char[] col2, decimal[] res, int count)
		{
			// With _allowNull off, no sentinel test runs, so a value that happens to equal a
			// column's NullValue is added like any other.
			if (_allowNull)
			{
				// The flags and sentinels are read once before the loop rather than per row. A
				// column that does not allow null gets a zero placeholder that is never compared,
				// because the uac1 or uac2 guard short-circuits first.
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				char nv2 = uac2 ? _columns[1].NullValue.charValue : '\0';
				// The value written for null rows comes from the result column and is read in the
				// result's element type, independently of the two operand sentinels.
				decimal nv = _resultColumn.NullValue.decimalValue;
				// The loop also stops as soon as _cancelled turns true, leaving res[i] and every
				// later entry unwritten.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// && binds tighter than ||, so this reads as (column 1 allows null and holds
					// its sentinel) or (column 2 allows null and holds its sentinel); either match
					// alone makes the row null.
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (col1[i] + col2[i]);
				}
			}
			else
			{
				// Same arithmetic as the null-aware branch, without the per-row sentinel
				// comparisons.
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The Int16 is widened to double, and the explicit cast to Int64 drops the fraction toward
		/// zero. For example, 3 + 2.7 = 5.7 becomes 5, and -3 + -2.7 = -5.7 becomes -5.
		/// </summary>
		internal override void Op(Int16[] col1, double[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				// The sentinel test on a double column is exact equality, so a value that differs
				// from NullValue only by rounding is treated as data.
				double nv2 = uac2 ? _columns[1].NullValue.doubleValue : 0.0;
				Int64 nv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (Int64)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int64)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Same double sum truncated toward zero into Int32. For example, 100 + 0.99 = 100.99
		/// stores 100.
		/// </summary>
		internal override void Op(Int16[] col1, double[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				double nv2 = uac2 ? _columns[1].NullValue.doubleValue : 0.0;
				Int32 nv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (Int32)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int32)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Narrowing the double sum to Int16 truncates the fraction first. For example, 1 + 1.5 =
		/// 2.5 stores 2.
		/// </summary>
		internal override void Op(Int16[] col1, double[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				double nv2 = uac2 ? _columns[1].NullValue.doubleValue : 0.0;
				Int16 nv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (Int16)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int16)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Truncation is toward zero, not downward. For example, -5 + -0.5 = -5.5 stores -5 rather
		/// than -6.
		/// </summary>
		internal override void Op(Int16[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				double nv2 = uac2 ? _columns[1].NullValue.doubleValue : 0.0;
				sbyte nv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Byte result from the truncated double sum. For example, 7 + 0.9 = 7.9 stores 7.
		/// </summary>
		internal override void Op(Int16[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				double nv2 = uac2 ? _columns[1].NullValue.doubleValue : 0.0;
				byte nv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The double sum is cast to ushort and then to char, yielding the UTF-16 code unit with
		/// that number. For example, 10 + 55.9 = 65.9 becomes 65, which is 'A'.
		/// </summary>
		internal override void Op(Int16[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				double nv2 = uac2 ? _columns[1].NullValue.doubleValue : 0.0;
				char nv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (char)(ushort)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(ushort)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The (Int16) cast on col1 is the identity, and checked has no effect on a
		/// double-to-double conversion, so this is plain double addition. Because checked does not
		/// apply to floating-point arithmetic, an overflowing sum gives infinity rather than an
		/// exception.
		/// </summary>
		internal override void Op(Int16[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				double nv2 = uac2 ? _columns[1].NullValue.doubleValue : 0.0;
				double nv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = ((Int16)(col1[i]) + checked((double)(col2[i])));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((Int16)(col1[i]) + checked((double)(col2[i])));
			}
		}

		/// <summary>
		/// The addition runs in double, and only the result is rounded to the nearest Single. For
		/// example, 1 + 0.1 stores the float nearest 1.1.
		/// </summary>
		internal override void Op(Int16[] col1, double[] col2, Single[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				double nv2 = uac2 ? _columns[1].NullValue.doubleValue : 0.0;
				Single nv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (Single)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Single)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The explicit double-to-decimal conversion throws OverflowException when the sum is NaN,
		/// infinite or beyond decimal's range. The exception leaves Op with the earlier rows
		/// already written.
		/// </summary>
		internal override void Op(Int16[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				double nv2 = uac2 ? _columns[1].NullValue.doubleValue : 0.0;
				decimal nv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Int16 plus Single has Single type, so the sum carries only about seven significant
		/// digits before the Int64 cast truncates it. For example, 100 + 0.5f = 100.5 stores 100.
		/// </summary>
		internal override void Op(Int16[] col1, Single[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Single nv2 = uac2 ? _columns[1].NullValue.floatValue : 0f;
				Int64 nv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (Int64)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int64)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Int32 result, truncated toward zero. For example, -20 + 0.75f = -19.25 stores -19.
		/// </summary>
		internal override void Op(Int16[] col1, Single[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Single nv2 = uac2 ? _columns[1].NullValue.floatValue : 0f;
				Int32 nv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (Int32)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int32)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Int16 result from the Single sum. For example, 12 + 3.9f = 15.9 stores 15.
		/// </summary>
		internal override void Op(Int16[] col1, Single[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Single nv2 = uac2 ? _columns[1].NullValue.floatValue : 0f;
				Int16 nv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (Int16)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int16)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Sbyte result, with the fraction dropped. For example, 1 + 0.2f stores 1.
		/// </summary>
		internal override void Op(Int16[] col1, Single[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Single nv2 = uac2 ? _columns[1].NullValue.floatValue : 0f;
				sbyte nv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Byte result from the truncated Single sum. For example, 200 + 0.6f = 200.6 stores 200.
		/// </summary>
		internal override void Op(Int16[] col1, Single[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Single nv2 = uac2 ? _columns[1].NullValue.floatValue : 0f;
				byte nv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Same ushort-then-char path as the double version. For example, 48 + 0.7f = 48.7 becomes
		/// code unit 48, which is '0'.
		/// </summary>
		internal override void Op(Int16[] col1, Single[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Single nv2 = uac2 ? _columns[1].NullValue.floatValue : 0f;
				char nv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (char)(ushort)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(ushort)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The sum is a Single that is then widened to double, so the float rounding is kept. For
		/// example, 1 + 0.1f gives about 1.1000000238 rather than 1.1.
		/// </summary>
		internal override void Op(Int16[] col1, Single[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Single nv2 = uac2 ? _columns[1].NullValue.floatValue : 0f;
				double nv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The sum already has Single type, so the cast only restates it.
		/// </summary>
		internal override void Op(Int16[] col1, Single[] col2, Single[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Single nv2 = uac2 ? _columns[1].NullValue.floatValue : 0f;
				Single nv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (Single)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Single)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The Single-to-decimal conversion throws OverflowException for NaN, infinity or
		/// magnitudes beyond decimal's range.
		/// </summary>
		internal override void Op(Int16[] col1, Single[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Single nv2 = uac2 ? _columns[1].NullValue.floatValue : 0f;
				decimal nv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// col2 is first converted to Int16, which truncates toward zero and throws
		/// OverflowException when the decimal lies outside -32768..32767, whatever the checked
		/// context. The two Int16 values then add as int and widen to Int64, so 10 + 2.9m stores
		/// 12.
		/// </summary>
		internal override void Op(Int16[] col1, decimal[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				// The sentinel test uses the untruncated decimal, so only an exact match with
				// NullValue marks the row null. For example, 2.9m and 2m differ here even though
				// both add as 2.
				decimal nv2 = uac2 ? _columns[1].NullValue.decimalValue : 0m;
				Int64 nv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = col1[i] + (Int16)(col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] + (Int16)(col2[i]);
			}
		}

		/// <summary>
		/// After truncation, the two Int16 values sum to at most 65536 in magnitude, so the int
		/// result always fits. For example, -32768 + -32768m stores -65536.
		/// </summary>
		internal override void Op(Int16[] col1, decimal[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				decimal nv2 = uac2 ? _columns[1].NullValue.decimalValue : 0m;
				Int32 nv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = col1[i] + (Int16)(col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] + (Int16)(col2[i]);
			}
		}

		/// <summary>
		/// Narrowing back to Int16 keeps the low 16 bits in the default unchecked context. For
		/// example, 30000 + 10000m gives 40000, stored as -25536.
		/// </summary>
		internal override void Op(Int16[] col1, decimal[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				decimal nv2 = uac2 ? _columns[1].NullValue.decimalValue : 0m;
				Int16 nv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (Int16)(col1[i] + (Int16)(col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int16)(col1[i] + (Int16)(col2[i]));
			}
		}

		/// <summary>
		/// The sbyte result keeps the low 8 bits. For example, 100 + 50m = 150 stores -106.
		/// </summary>
		internal override void Op(Int16[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				decimal nv2 = uac2 ? _columns[1].NullValue.decimalValue : 0m;
				sbyte nv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (sbyte)(col1[i] + (Int16)(col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] + (Int16)(col2[i]));
			}
		}

		/// <summary>
		/// The byte result keeps the low 8 bits. For example, -1 + 0.5m becomes -1 + 0 = -1 and
		/// stores 255.
		/// </summary>
		internal override void Op(Int16[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				decimal nv2 = uac2 ? _columns[1].NullValue.decimalValue : 0m;
				byte nv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (byte)(col1[i] + (Int16)(col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] + (Int16)(col2[i]));
			}
		}

		/// <summary>
		/// The int sum is narrowed to a UTF-16 code unit. For example, 90 + 7.2m becomes 90 + 7 =
		/// 97, which is 'a'.
		/// </summary>
		internal override void Op(Int16[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				decimal nv2 = uac2 ? _columns[1].NullValue.decimalValue : 0m;
				char nv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (char)(col1[i] + (Int16)(col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] + (Int16)(col2[i]));
			}
		}

		/// <summary>
		/// Here col2 is not truncated: the Int16 widens to decimal, the decimal sum keeps the
		/// fraction, and only then is it converted to double. For example, 10 + 2.9m stores 12.9,
		/// where the integer-result overloads would store 12.
		/// </summary>
		internal override void Op(Int16[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				decimal nv2 = uac2 ? _columns[1].NullValue.decimalValue : 0m;
				double nv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (double)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The same untruncated decimal sum, rounded to the nearest Single.
		/// </summary>
		internal override void Op(Int16[] col1, decimal[] col2, Single[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				decimal nv2 = uac2 ? _columns[1].NullValue.decimalValue : 0m;
				Single nv = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (Single)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Single)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Exact decimal addition. The decimal + operator throws OverflowException past decimal's
		/// range, which with an Int16 addend can only happen when col2 is already near
		/// decimal.MaxValue or MinValue.
		/// </summary>
		internal override void Op(Int16[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				Int16 nv1 = uac1 ? _columns[0].NullValue.shortValue : (Int16)0;
				decimal nv2 = uac2 ? _columns[1].NullValue.decimalValue : 0m;
				decimal nv = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// The (sbyte) cast is the identity. The sbyte widens to Int64 and the addition is 64-bit,
		/// which wraps in the default unchecked context: long.MaxValue + 1 gives long.MinValue.
		/// </summary>
		internal override void Op(sbyte[] col1, Int64[] col2, Int64[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				// Each operand's sentinel is read in that column's own element type: sbyteValue
				// for the first column and longValue for the second.
				sbyte nv1 = uac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				Int64 nv2 = uac2 ? _columns[1].NullValue.longValue : 0L;
				Int64 nv = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = ((sbyte)(col1[i]) + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = ((sbyte)(col1[i]) + col2[i]);
			}
		}

		/// <summary>
		/// The 64-bit sum keeps only its low 32 bits. For example, 1 + 4294967296 = 4294967297
		/// stores 1.
		/// </summary>
		internal override void Op(sbyte[] col1, Int64[] col2, Int32[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				sbyte nv1 = uac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				Int64 nv2 = uac2 ? _columns[1].NullValue.longValue : 0L;
				Int32 nv = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (Int32)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int32)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The 64-bit sum keeps only its low 16 bits. For example, 1 + 65536 stores 1, while -2 + 0
		/// stores -2 unchanged.
		/// </summary>
		internal override void Op(sbyte[] col1, Int64[] col2, Int16[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				sbyte nv1 = uac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				Int64 nv2 = uac2 ? _columns[1].NullValue.longValue : 0L;
				Int16 nv = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (Int16)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (Int16)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The 64-bit sum keeps only its low 8 bits as a signed value. For example, 1 + 255 = 256
		/// stores 0.
		/// </summary>
		internal override void Op(sbyte[] col1, Int64[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				sbyte nv1 = uac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				Int64 nv2 = uac2 ? _columns[1].NullValue.longValue : 0L;
				sbyte nv = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The 64-bit sum keeps only its low 8 bits as an unsigned value. For example, -1 + 0
		/// stores 255, and 3 + 256 stores 3.
		/// </summary>
		internal override void Op(sbyte[] col1, Int64[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				sbyte nv1 = uac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				Int64 nv2 = uac2 ? _columns[1].NullValue.longValue : 0L;
				byte nv = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The low 16 bits of the sum become the code unit. For example, 1 + 64 = 65 gives 'A', and
		/// 65601 (65536 + 65) gives 'A' as well.
		/// </summary>
		internal override void Op(sbyte[] col1, Int64[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				sbyte nv1 = uac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				Int64 nv2 = uac2 ? _columns[1].NullValue.longValue : 0L;
				char nv = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The Int64 sum converts to double exactly up to a magnitude of 2^53 and rounds beyond it.
		/// For example, 1 + 9007199254740992 stores 9007199254740992.
		/// </summary>
		internal override void Op(sbyte[] col1, Int64[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool uac1 = _columns[0].AllowNull, uac2 = _columns[1].AllowNull;
				sbyte nv1 = uac1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				Int64 nv2 = uac2 ? _columns[1].NullValue.longValue : 0L;
				double nv = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (uac1 && nv1 == col1[i] || uac2 && nv2 == col2[i])
						res[i] = nv;
					else
						res[i] = (col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] + col2[i]);
			}
		}
	}
	#endregion
}
