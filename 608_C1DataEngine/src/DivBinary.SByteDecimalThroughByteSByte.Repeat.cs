/*
 * Element-wise division kernels: each Op overload divides col1[i] by col2[i] for the first count
 * positions and writes res[i]. The overloads cover an sbyte numerator over a decimal divisor, and
 * a byte numerator over long, int, short and sbyte divisors, each with several result array types.
 * When _allowNull is set, the null sentinels of _columns[0], _columns[1] and _resultColumn are
 * read once before the loop. Any row whose operand equals its column's sentinel gets the result
 * sentinel instead of a quotient. _cancelled is polled for every element, so a long pass can stop
 * early and leave the tail of res untouched.
 */
namespace C1.DataEngine
{
using System.Reflection;
using SmartAssembly.Attributes;

/// <summary>
/// Represents a division operation.
/// </summary>
[DoNotObfuscateType]
[Obfuscation(Exclude=true,ApplyToMembers=true)]
internal class DivBinary : BinaryOperation
{
	/// <summary>
	/// Divides an sbyte numerator by a decimal divisor in decimal arithmetic, then casts the
	/// quotient to byte. The explicit decimal-to-byte conversion drops the fraction toward zero and
	/// throws OverflowException outside 0..255, so -10 / 2m = -5m throws while 7 / 2m = 3.5m stores
	/// 3. A zero divisor throws DivideByZeroException unless the null check catches that row first.
	/// </summary>
	internal override void Op( sbyte[] col1, decimal[] col2, byte[] res, int count ) 
	{
		// _allowNull selects the path with sentinel comparisons. When it is false, every row is
		// divided with no null handling at all.
		if (_allowNull)
		{
			// The per-column AllowNull flags are read once here rather than per row. A column that
			// does not allow nulls is never compared, even on the null-aware path.
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			// The 0 fallback is never compared: check1NA is tested first in the && below, so when
			// it is false naValue1 is skipped and a genuine zero numerator is still divided.
			var naValue1 = check1NA ? _columns[0].NullValue.sbyteValue : (sbyte)0;
			// The divisor sentinel is a decimal compared by value, so 0m and 0.00m match the same
			// sentinel. If the divisor column's sentinel is zero, zero divisors produce resNA
			// instead of throwing.
			var naValue2 = check2NA ? _columns[1].NullValue.decimalValue : 0;
			// resNA is written for any row where either operand is null, so one null on either
			// side nulls the result.
			var resNA = _resultColumn.NullValue.byteValue;

			for (var i = 0; i < count; i++)
			{
				// The cancel flag is re-read before every row. Returning here leaves res[i] and
				// all later entries as they were before the call.
				if(_cancelled)
					return;

				// Order matters: each AllowNull flag guards its own comparison, and the sentinel
				// tests run before the division, so a null row never reaches a divide that could
				// throw.
				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					// Decimal division happens first, then the narrowing cast. This conversion
					// throws rather than wrapping, even without a checked context.
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
		else
		{
			// This path folds the cancel test into the loop condition. The effect matches the
			// early return above: it stops before the next row is written.
			for (var i = 0; i < count && !_cancelled; i++)
			{
				// Sentinel values are divided like any other number here, so a zero divisor
				// throws.
				res[i] = (byte)(col1[i] / col2[i]);
			}
		}
	}

	/// <summary>
	/// Same decimal quotient as the byte overload, converted to a char code unit. The conversion
	/// throws OverflowException for negative quotients or ones above 65535 and drops the fraction,
	/// so 100 / 3m stores code unit 33.
	/// </summary>
	internal override void Op( sbyte[] col1, decimal[] col2, char[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.sbyteValue : (sbyte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.decimalValue : 0;
			var resNA = _resultColumn.NullValue.charValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (char)(col1[i] / col2[i]);
			}
		}
	}

	/// <summary>
	/// Converts both operands to double before dividing, so the decimal divisor is first rounded to
	/// the nearest double. A zero divisor does not throw here: 5 / 0 gives positive infinity, -5 /
	/// 0 negative infinity and 0 / 0 NaN.
	/// </summary>
	internal override void Op( sbyte[] col1, decimal[] col2, double[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.sbyteValue : (sbyte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.decimalValue : 0;
			var resNA = _resultColumn.NullValue.doubleValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					// The cast on col1[i] is exact because every sbyte fits in a double; only the
					// divisor conversion and the division itself round.
					res[i] = (double)col1[i] / (double)col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (double)col1[i] / (double)col2[i];
			}
		}
	}

	/// <summary>
	/// Single-precision form of the double overload: both operands become float, so a decimal
	/// divisor keeps only about seven significant digits. A zero divisor yields infinity or NaN
	/// instead of an exception.
	/// </summary>
	internal override void Op( sbyte[] col1, decimal[] col2, float[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.sbyteValue : (sbyte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.decimalValue : 0;
			var resNA = _resultColumn.NullValue.floatValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (float)col1[i] / (float)col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (float)col1[i] / (float)col2[i];
			}
		}
	}

	/// <summary>
	/// Stays in decimal arithmetic throughout, so the quotient is rounded to decimal precision; 1 /
	/// 3m gives 0.3333333333333333333333333333. A zero divisor throws DivideByZeroException unless
	/// the row is null.
	/// </summary>
	internal override void Op( sbyte[] col1, decimal[] col2, decimal[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.sbyteValue : (sbyte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.decimalValue : 0;
			var resNA = _resultColumn.NullValue.decimalValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (decimal)col1[i] / (decimal)col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (decimal)col1[i] / (decimal)col2[i];
			}
		}
	}

	/// <summary>
	/// byte over long: the numerator is widened to long, so this is 64-bit integer division
	/// truncating toward zero, and 200 / -3 stores -66. A zero divisor throws DivideByZeroException
	/// unless the row is marked null first.
	/// </summary>
	internal override void Op( byte[] col1, long[] col2, long[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			// The long sentinel is compared with col2[i] as a long. When the divisor column's
			// sentinel is 0, zero divisors in null-aware mode become resNA rather than an
			// exception.
			var naValue2 = check2NA ? _columns[1].NullValue.longValue : 0;
			var resNA = _resultColumn.NullValue.longValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					// Integer quotient with no rounding: 7 / 2 gives 3 and 255 / 256 gives 0.
					res[i] = (long)col1[i] / col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (long)col1[i] / col2[i];
			}
		}
	}

	/// <summary>
	/// The 64-bit quotient is narrowed to int. Its magnitude never exceeds 255 because the
	/// numerator is a byte, so this narrowing always fits.
	/// </summary>
	internal override void Op( byte[] col1, long[] col2, int[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.longValue : 0;
			var resNA = _resultColumn.NullValue.intValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (int)(col1[i] / col2[i]);
			}
		}
	}

	/// <summary>
	/// The quotient's magnitude is at most 255, which fits in short, so the narrowing loses
	/// nothing.
	/// </summary>
	internal override void Op( byte[] col1, long[] col2, short[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.longValue : 0;
			var resNA = _resultColumn.NullValue.shortValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (short)(col1[i] / col2[i]);
			}
		}
	}

	/// <summary>
	/// sbyte result: quotients range from -255 to 255 and may not fit. In an unchecked context the
	/// cast keeps the low eight bits, so 200 / 1 = 200 stores -56 and 255 / -1 = -255 stores 1.
	/// </summary>
	internal override void Op( byte[] col1, long[] col2, sbyte[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.longValue : 0;
			var resNA = _resultColumn.NullValue.sbyteValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
	}

	/// <summary>
	/// byte result: positive quotients always fit because they never exceed the numerator. A
	/// negative quotient wraps in an unchecked context, so 200 / -1 = -200 stores 56.
	/// </summary>
	internal override void Op( byte[] col1, long[] col2, byte[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.longValue : 0;
			var resNA = _resultColumn.NullValue.byteValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (byte)(col1[i] / col2[i]);
			}
		}
	}

	/// <summary>
	/// char result: non-negative quotients map directly, so 130 / 2 stores code unit 65. A negative
	/// quotient wraps to a high code unit in an unchecked context, and -1 becomes 65535.
	/// </summary>
	internal override void Op( byte[] col1, long[] col2, char[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.longValue : 0;
			var resNA = _resultColumn.NullValue.charValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (char)(col1[i] / col2[i]);
			}
		}
	}

	/// <summary>
	/// Both operands become double; a long divisor larger than 2^53 in magnitude is rounded when
	/// converted. Division by zero yields infinity or NaN, so this overload does not throw on a
	/// zero divisor.
	/// </summary>
	internal override void Op( byte[] col1, long[] col2, double[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.longValue : 0;
			var resNA = _resultColumn.NullValue.doubleValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (double)col1[i] / (double)col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (double)col1[i] / (double)col2[i];
			}
		}
	}

	/// <summary>
	/// Float form: a long divisor is rounded to about seven significant digits before dividing, so
	/// 16777217 is treated as 16777216.
	/// </summary>
	internal override void Op( byte[] col1, long[] col2, float[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.longValue : 0;
			var resNA = _resultColumn.NullValue.floatValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (float)col1[i] / (float)col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (float)col1[i] / (float)col2[i];
			}
		}
	}

	/// <summary>
	/// Both operands are converted to decimal, which holds any long exactly, and the quotient is
	/// rounded to decimal precision. A zero divisor throws DivideByZeroException.
	/// </summary>
	internal override void Op( byte[] col1, long[] col2, decimal[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.longValue : 0;
			var resNA = _resultColumn.NullValue.decimalValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (decimal)col1[i] / (decimal)col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (decimal)col1[i] / (decimal)col2[i];
			}
		}
	}

	/// <summary>
	/// byte over int, widened to long before dividing, so the quotient is a long. It follows the
	/// same truncation toward zero as the long-divisor overloads: 9 / -2 stores -4.
	/// </summary>
	internal override void Op( byte[] col1, int[] col2, long[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.intValue : 0;
			var resNA = _resultColumn.NullValue.longValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (long)col1[i] / col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (long)col1[i] / col2[i];
			}
		}
	}

	/// <summary>
	/// Here the numerator is widened only to int, so the division is 32-bit. With a byte numerator
	/// the quotient always fits int, and no narrowing cast is needed.
	/// </summary>
	internal override void Op( byte[] col1, int[] col2, int[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.intValue : 0;
			var resNA = _resultColumn.NullValue.intValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (int)col1[i] / col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (int)col1[i] / col2[i];
			}
		}
	}

	/// <summary>
	/// The int quotient is narrowed to short. Its magnitude is at most 255, so it always fits.
	/// </summary>
	internal override void Op( byte[] col1, int[] col2, short[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.intValue : 0;
			var resNA = _resultColumn.NullValue.shortValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (short)(col1[i] / col2[i]);
			}
		}
	}

	/// <summary>
	/// Quotients above 127 or below -128 keep only their low byte in an unchecked context: 255 / 2
	/// = 127 fits, but 255 / 1 stores -1.
	/// </summary>
	internal override void Op( byte[] col1, int[] col2, sbyte[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.intValue : 0;
			var resNA = _resultColumn.NullValue.sbyteValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
	}

	/// <summary>
	/// Only negative quotients, which need a negative int divisor, fall outside 0..255. In an
	/// unchecked context 10 / -1 stores 246.
	/// </summary>
	internal override void Op( byte[] col1, int[] col2, byte[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.intValue : 0;
			var resNA = _resultColumn.NullValue.byteValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (byte)(col1[i] / col2[i]);
			}
		}
	}

	/// <summary>
	/// char result: the int quotient becomes a UTF-16 code unit, and negative quotients wrap to
	/// high code units in an unchecked context.
	/// </summary>
	internal override void Op( byte[] col1, int[] col2, char[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.intValue : 0;
			var resNA = _resultColumn.NullValue.charValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (char)(col1[i] / col2[i]);
			}
		}
	}

	/// <summary>
	/// int divisors convert to double exactly, so the only rounding is in the division itself. A
	/// zero divisor gives infinity, or NaN when the numerator is also 0.
	/// </summary>
	internal override void Op( byte[] col1, int[] col2, double[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.intValue : 0;
			var resNA = _resultColumn.NullValue.doubleValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (double)col1[i] / (double)col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (double)col1[i] / (double)col2[i];
			}
		}
	}

	/// <summary>
	/// int divisors above 2^24 in magnitude lose precision when converted to float before dividing.
	/// </summary>
	internal override void Op( byte[] col1, int[] col2, float[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.intValue : 0;
			var resNA = _resultColumn.NullValue.floatValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (float)col1[i] / (float)col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (float)col1[i] / (float)col2[i];
			}
		}
	}

	/// <summary>
	/// Converting both operands to decimal is exact, so 1 / 8 stores exactly 0.125. A zero divisor
	/// throws unless the row is null.
	/// </summary>
	internal override void Op( byte[] col1, int[] col2, decimal[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.intValue : 0;
			var resNA = _resultColumn.NullValue.decimalValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (decimal)col1[i] / (decimal)col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (decimal)col1[i] / (decimal)col2[i];
			}
		}
	}

	/// <summary>
	/// byte over short follows the same pattern with a 16-bit divisor. Every quotient lies between
	/// -255 and 255.
	/// </summary>
	internal override void Op( byte[] col1, short[] col2, long[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.shortValue : 0;
			var resNA = _resultColumn.NullValue.longValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (long)col1[i] / col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (long)col1[i] / col2[i];
			}
		}
	}

	/// <summary>
	/// Both operands promote to int anyway, so the (int) cast on col1[i] changes nothing and the
	/// quotient is already an int.
	/// </summary>
	internal override void Op( byte[] col1, short[] col2, int[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.shortValue : 0;
			var resNA = _resultColumn.NullValue.intValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (int)col1[i] / col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (int)col1[i] / col2[i];
			}
		}
	}

	/// <summary>
	/// The short result always fits, since the quotient lies between -255 and 255.
	/// </summary>
	internal override void Op( byte[] col1, short[] col2, short[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.shortValue : 0;
			var resNA = _resultColumn.NullValue.shortValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (short)(col1[i] / col2[i]);
			}
		}
	}

	/// <summary>
	/// The sbyte result wraps in an unchecked context for quotients outside -128..127, so 130 / 1
	/// stores -126.
	/// </summary>
	internal override void Op( byte[] col1, short[] col2, sbyte[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.shortValue : 0;
			var resNA = _resultColumn.NullValue.sbyteValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
	}

	/// <summary>
	/// The byte result wraps for negative quotients: 6 / -2 = -3 stores 253 in an unchecked
	/// context.
	/// </summary>
	internal override void Op( byte[] col1, short[] col2, byte[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.shortValue : 0;
			var resNA = _resultColumn.NullValue.byteValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (byte)(col1[i] / col2[i]);
			}
		}
	}

	internal override void Op( byte[] col1, short[] col2, char[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.shortValue : 0;
			var resNA = _resultColumn.NullValue.charValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (char)(col1[i] / col2[i]);
			}
		}
	}

	/// <summary>
	/// short divisors convert to double exactly. A zero divisor gives infinity, or NaN when the
	/// numerator is also 0.
	/// </summary>
	internal override void Op( byte[] col1, short[] col2, double[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.shortValue : 0;
			var resNA = _resultColumn.NullValue.doubleValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (double)col1[i] / (double)col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (double)col1[i] / (double)col2[i];
			}
		}
	}

	/// <summary>
	/// Both byte and short values fit in a float exactly, so the only rounding is in the quotient
	/// itself.
	/// </summary>
	internal override void Op( byte[] col1, short[] col2, float[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.shortValue : 0;
			var resNA = _resultColumn.NullValue.floatValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (float)col1[i] / (float)col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (float)col1[i] / (float)col2[i];
			}
		}
	}

	/// <summary>
	/// The quotient is a decimal; 1 / 3 gives 0.3333333333333333333333333333. Zero divisors throw
	/// DivideByZeroException unless the row is null.
	/// </summary>
	internal override void Op( byte[] col1, short[] col2, decimal[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.shortValue : 0;
			var resNA = _resultColumn.NullValue.decimalValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (decimal)col1[i] / (decimal)col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (decimal)col1[i] / (decimal)col2[i];
			}
		}
	}

	/// <summary>
	/// byte over sbyte: a signed 8-bit divisor allows negative quotients, down to 255 / -1 = -255.
	/// The long, int and short results in this group are all wide enough to hold every quotient.
	/// </summary>
	internal override void Op( byte[] col1, sbyte[] col2, long[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			// The (sbyte)0 fallback is ignored whenever the divisor column disallows nulls,
			// because check2NA short-circuits the comparison.
			var naValue2 = check2NA ? _columns[1].NullValue.sbyteValue : (sbyte)0;
			var resNA = _resultColumn.NullValue.longValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (long)col1[i] / col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (long)col1[i] / col2[i];
			}
		}
	}

	internal override void Op( byte[] col1, sbyte[] col2, int[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.sbyteValue : (sbyte)0;
			var resNA = _resultColumn.NullValue.intValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					// Both operands already promote to int, so the cast changes nothing; 255 /
					// -128 truncates toward zero and stores -1.
					res[i] = (int)col1[i] / col2[i];
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				res[i] = (int)col1[i] / col2[i];
			}
		}
	}

	/// <summary>
	/// The short result covers the full -255..255 quotient range, so the narrowing never changes a
	/// value.
	/// </summary>
	internal override void Op( byte[] col1, sbyte[] col2, short[] res, int count ) 
	{
		if (_allowNull)
		{
			var check1NA = _columns[0].AllowNull;
			var check2NA = _columns[1].AllowNull;
			var naValue1 = check1NA ? _columns[0].NullValue.byteValue : (byte)0;
			var naValue2 = check2NA ? _columns[1].NullValue.sbyteValue : (sbyte)0;
			var resNA = _resultColumn.NullValue.shortValue;

			for (var i = 0; i < count; i++)
			{
				if(_cancelled)
					return;

				if ((check1NA && naValue1 == col1[i]) || (check2NA && naValue2 == col2[i])) 
				{
					res[i] = resNA;
				} 
				else 
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
		else
		{
			for (var i = 0; i < count && !_cancelled; i++)
			{
				// Sentinel values are not recognised on this path, so a zero divisor throws even
				// if the column uses zero as its null value.
				res[i] = (short)(col1[i] / col2[i]);
			}
		}
	}

} // DivBinary

} // namespace C1.DataEngine
