/*
 * Computes element-wise division over column arrays: each Op overload divides col1[i] by col2[i]
 * for rows 0 to count-1 and writes the quotient, converted to the result array's element type,
 * into res[i]. The overloads share the inherited fields _allowNull, _columns, _resultColumn and
 * _cancelled. When _allowNull is set, a row where either operand equals its column's NullValue
 * sentinel gets the result column's NullValue instead of a quotient. Every loop re-reads
 * _cancelled before each row, so cancelling stops part-way and leaves the remaining res slots as
 * they were. The arithmetic follows C# numeric promotion, so integer operands truncate while float
 * and double operands keep fractions.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// Overrides BinaryOperation's typed Op overloads with division. C# overload resolution picks
    /// the override from the static array types of the two operands and the result.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class DivBinary : BinaryOperation
	{
		#region op

		/// <summary>
		/// Both short and char promote to int, so this is integer division truncated toward zero
		/// before it becomes decimal. For example, 200 / (char)7 is 28, stored as 28m rather than
		/// 28.57m.
		/// </summary>
		internal override void Op( Int16[] col1, Char[] col2, Decimal[] res, int count )
		{
			// The nullable branch is split from the plain one so the plain loop skips the per-row
			// sentinel comparisons.
			if ( _allowNull )
			{
				// b1 and b2 record which operands can hold a null sentinel. When a column can't,
				// its placeholder v value is never compared, because the && short-circuits first.
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Char v2 = b2 ? _columns[1].NullValue.charValue : '\0';
				// rn is the result column's own sentinel, written for every row where either
				// operand is null.
				Decimal rn = _resultColumn.NullValue.decimalValue;

				// count must not exceed the length of any of the three arrays, or indexing throws
				// IndexOutOfRangeException.
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					// The sentinel test runs before the division, so a row whose divisor equals
					// the sentinel is never divided, even if that sentinel is '\0'.
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// A '\0' divisor that isn't the null sentinel throws DivideByZeroException,
					// which ends the loop with the earlier rows already written.
					res[i] = (Decimal)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					// Without null support every row is divided, so any zero divisor throws here.
					res[i] = (Decimal)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// The short widens to double, so the division keeps its fraction until the cast truncates
		/// toward zero. For example, 7 / 2.0 is 3.5, stored as 3, and -7 / 2.0 is stored as -3.
		/// </summary>
		internal override void Op( Int16[] col1, Double[] col2, Int64[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				// The double sentinel is matched with ==, so a NaN NullValue never matches any
				// element, while 0.0 and -0.0 compare equal.
				Double v2 = b2 ? _columns[1].NullValue.doubleValue : 0D;
				Int64 rn = _resultColumn.NullValue.longValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// A 0.0 divisor doesn't throw. The double quotient becomes positive or
					// negative infinity, or NaN for 0 / 0.0, before the cast.
					res[i] = (Int64)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Int64)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// This works like the Int64 overload but narrows to Int32. For example, 100 / 3.0 is
		/// 33.33..., stored as 33.
		/// </summary>
		internal override void Op( Int16[] col1, Double[] col2, Int32[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Double v2 = b2 ? _columns[1].NullValue.doubleValue : 0D;
				// rn is read through intValue to match the Int32 result array.
				Int32 rn = _resultColumn.NullValue.intValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// The cast truncates toward zero rather than rounding, so 2 / 0.75 is 2.67 and
					// stored as 2.
					res[i] = (Int32)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Int32)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// The double quotient truncates into a short. For example, -9 / 4.0 is -2.25, stored as
		/// -2.
		/// </summary>
		internal override void Op( Int16[] col1, Double[] col2, Int16[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Double v2 = b2 ? _columns[1].NullValue.doubleValue : 0D;
				Int16 rn = _resultColumn.NullValue.shortValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// 9 / 0.25 is exactly 36.0 in binary floating point, so it is stored as 36
					// with no rounding doubt.
					res[i] = (Int16)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Int16)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// The double quotient truncates into an sbyte. For example, -3 / 0.25 is -12.0, stored as
		/// -12.
		/// </summary>
		internal override void Op( Int16[] col1, Double[] col2, SByte[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Double v2 = b2 ? _columns[1].NullValue.doubleValue : 0D;
				SByte rn = _resultColumn.NullValue.sbyteValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// With binary fractions such as 0.5, the result is exact: 50 / 0.5 gives 100.
					res[i] = (SByte)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (SByte)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// The double quotient truncates into a byte. For example, 10 / 4.0 is 2.5, stored as 2.
		/// </summary>
		internal override void Op( Int16[] col1, Double[] col2, Byte[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Double v2 = b2 ? _columns[1].NullValue.doubleValue : 0D;
				Byte rn = _resultColumn.NullValue.byteValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// A positive fraction below 1 becomes 0, so 3 / 8.0 = 0.375 is stored as 0.
					res[i] = (Byte)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Byte)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// The double quotient truncates and is reinterpreted as a UTF-16 code unit. For example,
		/// 130 / 2.0 is 65.0, stored as code unit 65.
		/// </summary>
		internal override void Op( Int16[] col1, Double[] col2, Char[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Double v2 = b2 ? _columns[1].NullValue.doubleValue : 0D;
				Char rn = _resultColumn.NullValue.charValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// Only the integral part survives, so 131 / 2.0 = 65.5 also yields code unit
					// 65.
					res[i] = (Char)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Char)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// The cast changes nothing. The quotient keeps its fraction, so 1 / 4.0 stores 0.25 and 1
		/// / 0.0 stores positive infinity.
		/// </summary>
		internal override void Op( Int16[] col1, Double[] col2, Double[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Double v2 = b2 ? _columns[1].NullValue.doubleValue : 0D;
				Double rn = _resultColumn.NullValue.doubleValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// NaN from 0 / 0.0 is stored as is, not replaced by rn, because only the
					// inputs are checked against sentinels.
					res[i] = (Double)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Double)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// The division runs in double precision, and the quotient is then rounded to the nearest
		/// float. For example, 1 / 3.0 keeps about seven significant digits.
		/// </summary>
		internal override void Op( Int16[] col1, Double[] col2, Single[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Double v2 = b2 ? _columns[1].NullValue.doubleValue : 0D;
				Single rn = _resultColumn.NullValue.floatValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					res[i] = (Single)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Single)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// Converting a double to decimal throws OverflowException for infinity, NaN or magnitudes
		/// beyond decimal's range, so a non-null 0.0 divisor fails at this point.
		/// </summary>
		internal override void Op( Int16[] col1, Double[] col2, Decimal[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Double v2 = b2 ? _columns[1].NullValue.doubleValue : 0D;
				Decimal rn = _resultColumn.NullValue.decimalValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// The decimal keeps the fraction of the double quotient. For example, 7 / 2.0
					// is stored as 3.5m.
					res[i] = (Decimal)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Decimal)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// The short converts to float and the division runs in single precision, so the quotient
		/// is rounded to float before the cast truncates it. For example, 7 / 2f is 3.5f, stored as
		/// 3.
		/// </summary>
		internal override void Op( Int16[] col1, Single[] col2, Int64[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				// The float sentinel is compared in single precision against each col2 element.
				Single v2 = b2 ? _columns[1].NullValue.floatValue : 0F;
				Int64 rn = _resultColumn.NullValue.longValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// A 0f divisor gives infinity or NaN rather than an exception.
					res[i] = (Int64)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Int64)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// This matches the Int64 version but narrows to Int32. For example, -7 / 2f is -3.5f,
		/// stored as -3.
		/// </summary>
		internal override void Op( Int16[] col1, Single[] col2, Int32[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Single v2 = b2 ? _columns[1].NullValue.floatValue : 0F;
				Int32 rn = _resultColumn.NullValue.intValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					res[i] = (Int32)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Int32)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// The float quotient truncates into a short. For example, 9 / 0.5f is 18f, stored as 18.
		/// </summary>
		internal override void Op( Int16[] col1, Single[] col2, Int16[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Single v2 = b2 ? _columns[1].NullValue.floatValue : 0F;
				Int16 rn = _resultColumn.NullValue.shortValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					res[i] = (Int16)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Int16)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// The float quotient truncates into an sbyte. For example, -5 / 2f is -2.5f, stored as -2.
		/// </summary>
		internal override void Op( Int16[] col1, Single[] col2, SByte[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Single v2 = b2 ? _columns[1].NullValue.floatValue : 0F;
				SByte rn = _resultColumn.NullValue.sbyteValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					res[i] = (SByte)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (SByte)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// The float quotient truncates into a byte. For example, 11 / 4f is 2.75f, stored as 2.
		/// </summary>
		internal override void Op( Int16[] col1, Single[] col2, Byte[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Single v2 = b2 ? _columns[1].NullValue.floatValue : 0F;
				Byte rn = _resultColumn.NullValue.byteValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					res[i] = (Byte)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Byte)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// The float quotient truncates and is stored as a UTF-16 code unit. For example, 195 / 3f
		/// is 65f, code unit 65.
		/// </summary>
		internal override void Op( Int16[] col1, Single[] col2, Char[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Single v2 = b2 ? _columns[1].NullValue.floatValue : 0F;
				Char rn = _resultColumn.NullValue.charValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					res[i] = (Char)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Char)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// The division is done in float, and only the stored value is a double.
		/// </summary>
		internal override void Op( Int16[] col1, Single[] col2, Double[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Single v2 = b2 ? _columns[1].NullValue.floatValue : 0F;
				Double rn = _resultColumn.NullValue.doubleValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// No cast is written here: the float quotient widens implicitly, so it carries
					// only float precision. For example, 1 / 3f is stored as 0.3333333432674408,
					// not 0.3333333333333333.
					res[i] = ( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = ( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// The quotient stays a float. A 0f divisor stores infinity, or NaN for 0 / 0f.
		/// </summary>
		internal override void Op( Int16[] col1, Single[] col2, Single[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Single v2 = b2 ? _columns[1].NullValue.floatValue : 0F;
				Single rn = _resultColumn.NullValue.floatValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					res[i] = (Single)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Single)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// As in the double-to-decimal overload, the float-to-decimal conversion throws
		/// OverflowException for infinity or NaN, so a non-null zero divisor throws.
		/// </summary>
		internal override void Op( Int16[] col1, Single[] col2, Decimal[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Single v2 = b2 ? _columns[1].NullValue.floatValue : 0F;
				Decimal rn = _resultColumn.NullValue.decimalValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					res[i] = (Decimal)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Decimal)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// Decimal divisors are not divided as decimals. Each one is first narrowed to Int16, then
		/// integer division runs.
		/// </summary>
		internal override void Op( Int16[] col1, Decimal[] col2, Int64[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				// The sentinel is compared against the full decimal value, before the Int16 cast,
				// so 1.0m and 1m both match a sentinel of 1m but 1.5m does not.
				Decimal v2 = b2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				Int64 rn = _resultColumn.NullValue.longValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// The cast drops the divisor's fraction toward zero, so 7 / 2.9m becomes 7 / 2
					// = 3. A divisor strictly between -1 and 1 becomes 0 and throws
					// DivideByZeroException, and a divisor outside Int16's range makes the cast
					// throw OverflowException.
					res[i] = (Int64)( col1[i] / (Int16)( col2[i] ) );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Int64)( col1[i] / (Int16)( col2[i] ) );
				}
			}
		}

		/// <summary>
		/// The int quotient of two shorts has magnitude at most 32768 (from -32768 / -1), so it
		/// fits Int32 exactly.
		/// </summary>
		internal override void Op( Int16[] col1, Decimal[] col2, Int32[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Decimal v2 = b2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				Int32 rn = _resultColumn.NullValue.intValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// For example, -100 / 3.99m becomes -100 / 3 = -33.
					res[i] = (Int32)( col1[i] / (Int16)( col2[i] ) );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Int32)( col1[i] / (Int16)( col2[i] ) );
				}
			}
		}

		/// <summary>
		/// Every quotient fits a short except -32768 / -1, which is 32768.
		/// </summary>
		internal override void Op( Int16[] col1, Decimal[] col2, Int16[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Decimal v2 = b2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				Int16 rn = _resultColumn.NullValue.shortValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// For example, 1000 / 7.5m becomes 1000 / 7 = 142, stored as 142.
					res[i] = (Int16)( col1[i] / (Int16)( col2[i] ) );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Int16)( col1[i] / (Int16)( col2[i] ) );
				}
			}
		}

		/// <summary>
		/// The int quotient is narrowed to sbyte. For example, 100 / 3.7m becomes 100 / 3 = 33.
		/// </summary>
		internal override void Op( Int16[] col1, Decimal[] col2, SByte[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Decimal v2 = b2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				SByte rn = _resultColumn.NullValue.sbyteValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					res[i] = (SByte)( col1[i] / (Int16)( col2[i] ) );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (SByte)( col1[i] / (Int16)( col2[i] ) );
				}
			}
		}

		/// <summary>
		/// The int quotient is narrowed to byte. For example, 200 / 4.5m becomes 200 / 4 = 50.
		/// </summary>
		internal override void Op( Int16[] col1, Decimal[] col2, Byte[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Decimal v2 = b2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				Byte rn = _resultColumn.NullValue.byteValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					res[i] = (Byte)( col1[i] / (Int16)( col2[i] ) );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Byte)( col1[i] / (Int16)( col2[i] ) );
				}
			}
		}

		/// <summary>
		/// The int quotient becomes a code unit. For example, 65 / 1.2m becomes 65 / 1 = 65.
		/// </summary>
		internal override void Op( Int16[] col1, Decimal[] col2, Char[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Decimal v2 = b2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				Char rn = _resultColumn.NullValue.charValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					res[i] = (Char)( col1[i] / (Int16)( col2[i] ) );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Char)( col1[i] / (Int16)( col2[i] ) );
				}
			}
		}

		/// <summary>
		/// Although the result is a double, the division itself is integer division.
		/// </summary>
		internal override void Op( Int16[] col1, Decimal[] col2, Double[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Decimal v2 = b2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				Double rn = _resultColumn.NullValue.doubleValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// The int quotient converts implicitly to double, so the stored value has no
					// fraction. For example, 7 / 2m stores 3.0, not 3.5.
					res[i] = ( col1[i] / (Int16)( col2[i] ) );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = ( col1[i] / (Int16)( col2[i] ) );
				}
			}
		}

		internal override void Op( Int16[] col1, Decimal[] col2, Single[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Decimal v2 = b2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				Single rn = _resultColumn.NullValue.floatValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// The int quotient converts implicitly to float. For example, -7 / 2m stores
					// -3f.
					res[i] = ( col1[i] / (Int16)( col2[i] ) );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = ( col1[i] / (Int16)( col2[i] ) );
				}
			}
		}

		/// <summary>
		/// Even with a decimal result, the fraction is lost.
		/// </summary>
		internal override void Op( Int16[] col1, Decimal[] col2, Decimal[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				Int16 v1 = b1 ? _columns[0].NullValue.shortValue : (Int16)0;
				Decimal v2 = b2 ? _columns[1].NullValue.decimalValue : Decimal.Zero;
				Decimal rn = _resultColumn.NullValue.decimalValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// For example, 7 / 2.5m becomes 7 / 2 = 3, stored as 3m.
					res[i] = (Decimal)( col1[i] / (Int16)( col2[i] ) );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Decimal)( col1[i] / (Int16)( col2[i] ) );
				}
			}
		}

		/// <summary>
		/// The sbyte widens to long and long division truncates toward zero. For example, -100 / 7L
		/// is -14.
		/// </summary>
		internal override void Op( SByte[] col1, Int64[] col2, Int64[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				SByte v1 = b1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				// The 0L placeholder is never compared, because b2 guards it.
				Int64 v2 = b2 ? _columns[1].NullValue.longValue : 0L;
				Int64 rn = _resultColumn.NullValue.longValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					res[i] = (Int64)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					// Because the dividend's magnitude is at most 128, any divisor beyond ±128
					// gives 0, and a zero divisor throws DivideByZeroException.
					res[i] = (Int64)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// Quotient magnitudes stay within 128, so narrowing the long quotient to Int32 keeps its
		/// value.
		/// </summary>
		internal override void Op( SByte[] col1, Int64[] col2, Int32[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				SByte v1 = b1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Int64 v2 = b2 ? _columns[1].NullValue.longValue : 0L;
				Int32 rn = _resultColumn.NullValue.intValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// For example, 127 / -2L is -63.
					res[i] = (Int32)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Int32)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// The same range bound keeps every quotient within Int16.
		/// </summary>
		internal override void Op( SByte[] col1, Int64[] col2, Int16[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				SByte v1 = b1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Int64 v2 = b2 ? _columns[1].NullValue.longValue : 0L;
				Int16 rn = _resultColumn.NullValue.shortValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// For example, -128 / 3L is -42.
					res[i] = (Int16)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Int16)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// Every quotient fits an sbyte except -128 / -1L, which is 128.
		/// </summary>
		internal override void Op( SByte[] col1, Int64[] col2, SByte[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				SByte v1 = b1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Int64 v2 = b2 ? _columns[1].NullValue.longValue : 0L;
				SByte rn = _resultColumn.NullValue.sbyteValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// For example, 90 / 4L is 22.
					res[i] = (SByte)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (SByte)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// The long quotient is narrowed to byte. For example, 120 / 5L is 24.
		/// </summary>
		internal override void Op( SByte[] col1, Int64[] col2, Byte[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				SByte v1 = b1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Int64 v2 = b2 ? _columns[1].NullValue.longValue : 0L;
				Byte rn = _resultColumn.NullValue.byteValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					res[i] = (Byte)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Byte)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// The long quotient becomes a code unit. For example, 66 / 1L is code unit 66.
		/// </summary>
		internal override void Op( SByte[] col1, Int64[] col2, Char[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				SByte v1 = b1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Int64 v2 = b2 ? _columns[1].NullValue.longValue : 0L;
				Char rn = _resultColumn.NullValue.charValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					res[i] = (Char)( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					res[i] = (Char)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// The long division finishes before conversion, so the result never has a fraction.
		/// </summary>
		internal override void Op( SByte[] col1, Int64[] col2, Double[] res, int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[0].AllowNull, b2 = _columns[1].AllowNull;
				SByte v1 = b1 ? _columns[0].NullValue.sbyteValue : (SByte)0;
				Int64 v2 = b2 ? _columns[1].NullValue.longValue : 0L;
				Double rn = _resultColumn.NullValue.doubleValue;

				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					if ( ( b1 && v1 == col1[i] ) || ( b2 && v2 == col2[i] ) )
					{
						res[i] = rn;
						continue;
					}

					// The long quotient widens implicitly to double. For example, 5 / 2L stores
					// 2.0 and -5 / 2L stores -2.0.
					res[i] = ( col1[i] / col2[i] );
				}
			}
			else
			{
				for ( int i = 0; i < count && !_cancelled; i++ )
				{
					// An unmatched zero divisor throws DivideByZeroException, as in every
					// integer-division overload.
					res[i] = ( col1[i] / col2[i] );
				}
			}
		}
		#endregion
	}
}
