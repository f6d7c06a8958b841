/*
 * Computes the element-wise remainder of two column arrays for the data engine's modulo operation.
 * The left operand here is a char column, and the right operand is a short, sbyte, byte, char or
 * double column; results go into arrays of several numeric types. Each Op overload takes one of
 * two loops. When nulls are allowed, it reads each input column's null sentinel and the result
 * column's sentinel once, then writes the result sentinel wherever either input holds its
 * sentinel. Otherwise it computes every remainder directly. Both loops check the shared _cancelled
 * flag before each element, and every array must hold at least count elements.
 */
using System.Reflection;

namespace C1.DataEngine
{
	#region Mod

	/// <summary>
	/// Modulo form of BinaryOperation: each override treats _columns[0] as the dividend column,
	/// _columns[1] as the divisor column, and takes the result null sentinel from _resultColumn.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// char % short promotes both operands to int, so the cast to int changes nothing. The
		/// remainder takes the sign of the char dividend, which is never negative, so 65 % -7 gives
		/// 2. A zero divisor in a row that is not treated as null raises DivideByZeroException.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, int[] res, int count)
		{
			// _allowNull picks the path once per call; the per-column AllowNull flags then decide
			// which operand is actually tested against its sentinel.
			if (_allowNull)
			{
				// A column that cannot hold nulls is left out of the sentinel test, so its
				// ordinary values are never mistaken for null.
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				// The (char)0 placeholder is never compared: when all1 is false, the && in the
				// loop short-circuits before vNill1 is read.
				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				short vNill2 = all2 ? _columns[1].NullValue.shortValue : (short)0;
				// The result sentinel is read unconditionally but is written only to rows where an
				// input sentinel matched.
				int vNillR = _resultColumn.NullValue.intValue;

				// Because _cancelled is tested before each element, a cancel mid-batch ends the
				// loop and leaves res from the current index up to count - 1 unwritten.
				for (int i = 0; !_cancelled && i < count; i++)
				{
					// A sentinel hit on either side skips the remainder entirely. If column 2
					// allows nulls with sentinel 0, rows holding 0 there get vNillR instead of
					// throwing.
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				// Without null handling every row is divided, so any zero in col2 within the first
				// count elements throws.
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (int)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The int remainder of char % short always fits a short. It is at least 0 and smaller than
		/// the divisor's magnitude, which is at most 32768, so it never exceeds 32767 and the
		/// (short) cast keeps it unchanged.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				short vNill2 = all2 ? _columns[1].NullValue.shortValue : (short)0;
				// The sentinel comes from shortValue to match the short result array.
				short vNillR = _resultColumn.NullValue.shortValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (short)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The remainder can reach 32767, but (sbyte) keeps only the low 8 bits unless checked
		/// arithmetic is enabled. For example, 200 % 1000 = 200 is stored as -56.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				short vNill2 = all2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte vNillR = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The (byte) cast keeps the low 8 bits of the int remainder: 300 % 1000 = 300 is stored as
		/// 44, while remainders below 256 pass through unchanged.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				short vNill2 = all2 ? _columns[1].NullValue.shortValue : (short)0;
				byte vNillR = _resultColumn.NullValue.byteValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (byte)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The remainder lies in 0..32767, so (char) preserves its numeric value. Note that 'z'
		/// (122) % 10 stores char code 2, not the digit character '2'.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				short vNill2 = all2 ? _columns[1].NullValue.shortValue : (short)0;
				char vNillR = _resultColumn.NullValue.charValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (char)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The int remainder converts to double exactly, so 97 % 10 stores 7.0. The arithmetic is
		/// still integer remainder, so a zero short divisor still throws.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				short vNill2 = all2 ? _columns[1].NullValue.shortValue : (short)0;
				double vNillR = _resultColumn.NullValue.doubleValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (double)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (double)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Each remainder here is below 32768, well inside float's exact integer range of 2^24, so
		/// the conversion loses nothing.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				short vNill2 = all2 ? _columns[1].NullValue.shortValue : (short)0;
				float vNillR = _resultColumn.NullValue.floatValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (float)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (float)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The remainder is computed in int and only then converted to decimal, which is exact. A
		/// zero divisor still throws from the integer remainder, not from decimal arithmetic.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				short vNill2 = all2 ? _columns[1].NullValue.shortValue : (short)0;
				decimal vNillR = _resultColumn.NullValue.decimalValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (decimal)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// char % sbyte also promotes to int. The remainder is nonnegative and smaller than the
		/// divisor's magnitude, which is at most 128, so every value lies in 0..127; for example
		/// 100 % -128 = 100.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				// The sbyte sentinel and col2[i] are both promoted to int before comparison, so
				// the match is on numeric value.
				sbyte vNill2 = all2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long vNillR = _resultColumn.NullValue.longValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (long)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (long)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Same null and cancel handling as the char-by-short overloads. Only the divisor type
		/// differs, which bounds the remainder to 0..127.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				sbyte vNill2 = all2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int vNillR = _resultColumn.NullValue.intValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (int)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Remainders in 0..127 fit a short, so the cast never changes them.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				sbyte vNill2 = all2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short vNillR = _resultColumn.NullValue.shortValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (short)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// With an sbyte divisor the remainder never exceeds 127, so the (sbyte) cast preserves it,
		/// unlike the char-by-short sbyte overload.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				sbyte vNill2 = all2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte vNillR = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Remainders 0..127 fit a byte without wrapping.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				sbyte vNill2 = all2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte vNillR = _resultColumn.NullValue.byteValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (byte)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The char result holds the numeric remainder, 0..127, as a character code.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				sbyte vNill2 = all2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char vNillR = _resultColumn.NullValue.charValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (char)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The integer remainder converts exactly to double. A zero sbyte divisor still throws,
		/// because % is evaluated in int before the conversion.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				sbyte vNill2 = all2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double vNillR = _resultColumn.NullValue.doubleValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (double)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (double)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Values up to 127 convert to float exactly.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				sbyte vNill2 = all2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float vNillR = _resultColumn.NullValue.floatValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (float)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (float)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The conversion to decimal is exact; the result sentinel comes from decimalValue.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				sbyte vNill2 = all2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal vNillR = _resultColumn.NullValue.decimalValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (decimal)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// A byte divisor ranges over 0..255, so nonzero divisors give remainders in 0..254. A zero
		/// divisor throws unless that row's sentinel test matched first.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				// The byte sentinel is widened to int for comparison with col2[i].
				byte vNill2 = all2 ? _columns[1].NullValue.byteValue : (byte)0;
				long vNillR = _resultColumn.NullValue.longValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (long)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (long)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The int result stores the remainder unchanged.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				byte vNill2 = all2 ? _columns[1].NullValue.byteValue : (byte)0;
				int vNillR = _resultColumn.NullValue.intValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (int)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Remainders 0..254 fit a short, so the cast is value-preserving.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				byte vNill2 = all2 ? _columns[1].NullValue.byteValue : (byte)0;
				short vNillR = _resultColumn.NullValue.shortValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (short)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Remainders 128..254 do not fit an sbyte and wrap to negative values: 200 % 250 = 200 is
		/// stored as -56.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				byte vNill2 = all2 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte vNillR = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The largest remainder, 254, fits a byte, so the cast never wraps here.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				byte vNill2 = all2 ? _columns[1].NullValue.byteValue : (byte)0;
				byte vNillR = _resultColumn.NullValue.byteValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (byte)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The remainder becomes a char code in 0..254.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				byte vNill2 = all2 ? _columns[1].NullValue.byteValue : (byte)0;
				char vNillR = _resultColumn.NullValue.charValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (char)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Remainders convert exactly to double, and the result sentinel comes from doubleValue.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				byte vNill2 = all2 ? _columns[1].NullValue.byteValue : (byte)0;
				double vNillR = _resultColumn.NullValue.doubleValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (double)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (double)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Remainders up to 254 are exact in float.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				byte vNill2 = all2 ? _columns[1].NullValue.byteValue : (byte)0;
				float vNillR = _resultColumn.NullValue.floatValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (float)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (float)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// This is an exact decimal conversion of an int remainder.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				byte vNill2 = all2 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal vNillR = _resultColumn.NullValue.decimalValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (decimal)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Both chars promote to int. Nonzero divisors give remainders in 0..65534, which widen to
		/// long exactly, and a zero char divisor throws when the row is not null.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				// Both sentinels are chars, so the comparisons are char-to-char.
				char vNill2 = all2 ? _columns[1].NullValue.charValue : (char)0;
				long vNillR = _resultColumn.NullValue.longValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (long)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (long)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The int result holds any char remainder without loss.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				char vNill2 = all2 ? _columns[1].NullValue.charValue : (char)0;
				int vNillR = _resultColumn.NullValue.intValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (int)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Remainders above 32767 wrap when cast to short unless checked arithmetic is on: 40000 %
		/// 50000 = 40000 is stored as -25536.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				char vNill2 = all2 ? _columns[1].NullValue.charValue : (char)0;
				short vNillR = _resultColumn.NullValue.shortValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (short)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Only the low 8 bits survive the (sbyte) cast: 300 % 1000 = 300 becomes 44, and 200 %
		/// 1000 = 200 becomes -56.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				char vNill2 = all2 ? _columns[1].NullValue.charValue : (char)0;
				sbyte vNillR = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (sbyte)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The (byte) cast keeps the low 8 bits: 1000 % 2000 = 1000 is stored as 232.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				char vNill2 = all2 ? _columns[1].NullValue.charValue : (char)0;
				byte vNillR = _resultColumn.NullValue.byteValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (byte)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The remainder lies in 0..65534, so the char result always holds it unchanged.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				char vNill2 = all2 ? _columns[1].NullValue.charValue : (char)0;
				char vNillR = _resultColumn.NullValue.charValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (char)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Char remainders up to 65534 are exact in double.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				char vNill2 = all2 ? _columns[1].NullValue.charValue : (char)0;
				double vNillR = _resultColumn.NullValue.doubleValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (double)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (double)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// 65534 is below 2^24, so every remainder here converts to float exactly.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				char vNill2 = all2 ? _columns[1].NullValue.charValue : (char)0;
				float vNillR = _resultColumn.NullValue.floatValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (float)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (float)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// The decimal result holds every remainder exactly.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				char vNill2 = all2 ? _columns[1].NullValue.charValue : (char)0;
				decimal vNillR = _resultColumn.NullValue.decimalValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (decimal)(col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Here the char is promoted to double and % is floating-point, so a zero divisor does not
		/// raise DivideByZeroException as in the integer overloads. The long cast truncates toward
		/// zero: 65 % 3.5 = 2.0 stores 2, and 10 % 3.75 = 2.5 stores 2.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool all1 = _columns[0].AllowNull;
				bool all2 = _columns[1].AllowNull;

				char vNill1 = all1 ? _columns[0].NullValue.charValue : (char)0;
				// The (double)0 placeholder is only used when column 2 cannot hold nulls, and in
				// that case it is never compared.
				double vNill2 = all2 ? _columns[1].NullValue.doubleValue : (double)0;
				long vNillR = _resultColumn.NullValue.longValue;

				for (int i = 0; !_cancelled && i < count; i++)
				{
					// The divisor test is exact double equality, so only a value exactly equal to
					// the sentinel is treated as null; a nearby value is divided normally.
					if ((all1 && vNill1 == col1[i])
					 || (all2 && vNill2 == col2[i]))
						res[i] = vNillR;
					else
						res[i] = (long)(col1[i] % col2[i]);
				}
			}
			else
			{
				// Every row goes through floating-point % and a truncating cast to long, with the
				// same cancellation check before each element.
				for (int i = 0; !_cancelled && i < count; i++)
					res[i] = (long)(col1[i] % col2[i]);
			}
		}
	}
	#endregion
}
