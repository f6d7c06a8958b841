/*
 * Computes the row-by-row integer remainder of an int column by a second column of int, short,
 * sbyte, byte or char, writing the first count results into an output array whose element type is
 * chosen by the overload. Every overload follows the same shape: when _useNull is set, it reads
 * each input's AllowNull flag and null sentinel from _fields[0] and _fields[1], and writes the
 * result sentinel from _field wherever either input row holds its sentinel; otherwise it performs
 * no null checks at all. Each loop tests _stopRequested before every row, so a stop request leaves
 * the remaining entries of res as they were. In every overload the second operand is widened to
 * int and the remainder is taken in int arithmetic before being converted to the result type.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Remainder of two columns.
	/// </summary>
	internal class ModBinary : BinaryArrayOperation
	{
		#region Is of type

		#region Integer
		/// <summary>
		/// The remainder of two ints converts to decimal exactly, so the result's magnitude stays
		/// below that of col2[i]; for example -7 % 3 gives -1, because the C# remainder takes the
		/// sign of the dividend, and 7 % -3 gives 1. col1, col2 and res must each hold at least
		/// count elements, or the loop throws IndexOutOfRangeException.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, decimal[] res, int count)
		{
			// _useNull selects the sentinel-aware path; the else branch below computes one
			// remainder per row and treats any sentinel value as an ordinary number.
			if (_useNull)
			{
				// Flags and sentinels are read once before the loop, not per row; as the check
				// below shows, _fields[0] describes col1 and _fields[1] describes col2.
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				// When a column does not allow nulls its sentinel placeholder is 0, but the an or
				// addn test runs first and short-circuits, so a genuine zero in that column is
				// never taken for a null.
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				int nullValue2 = addn ? _fields[1].NullValue.Int32 : 0;
				decimal nullValue3 = _field.NullValue.Decimal;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					// && binds tighter than ||, so a row counts as null when col1 matches its
					// sentinel in a nullable column or col2 matches its own. Because the test runs
					// before the remainder, a divisor equal to a zero sentinel is skipped instead
					// of divided by.
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						// The written sentinel belongs to the result field _field and is the same
						// whichever input was null.
						res[i] = nullValue3;
						continue;
					}
					// A zero divisor that is not flagged as null throws DivideByZeroException
					// here, abandoning the rest of the loop.
					res[i] = col1[i] % col2[i];
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = col1[i] % col2[i];
		}
		/// <summary>
		/// The short divisor widens to int; the remainder fits long exactly, e.g. 100000 % -7 gives
		/// 5, since 100000 = -7 × -14285 + 5 and the sign follows col1.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, long[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				// The col2 sentinel is held as Int16 so the comparison with col2[i] uses the
				// column's own 16-bit values.
				short nullValue2 = addn ? _fields[1].NullValue.Int16 : (short)0;
				long nullValue3 = _field.NullValue.Int64;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = col1[i] % col2[i];
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = col1[i] % col2[i];
		}
		/// <summary>
		/// With a short divisor the remainder's magnitude is at most 32767, so the int result needs
		/// no narrowing; -50000 % 300 gives -200.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, int[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				short nullValue2 = addn ? _fields[1].NullValue.Int16 : (short)0;
				int nullValue3 = _field.NullValue.Int32;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = col1[i] % col2[i];
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = col1[i] % col2[i];
		}
		/// <summary>
		/// Because the divisor is a short, the remainder's magnitude never exceeds 32767, so the
		/// cast to short keeps the value intact: 70000 % 32767 gives 4466.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, short[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				short nullValue2 = addn ? _fields[1].NullValue.Int16 : (short)0;
				short nullValue3 = _field.NullValue.Int16;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = (short)(col1[i] % col2[i]);
		}
		/// <summary>
		/// In an unchecked context the sbyte cast keeps only the low 8 bits, so divisors above 128
		/// can wrap the result: 1000 % 300 gives 100 unchanged, but 1000 % 700 gives 300, stored as
		/// 44.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				short nullValue2 = addn ? _fields[1].NullValue.Int16 : (short)0;
				sbyte nullValue3 = _field.NullValue.SByte;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = (sbyte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// In an unchecked context a negative remainder wraps under the byte cast: -5 % 7 gives -5,
		/// whose low 8 bits store 251.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, byte[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				short nullValue2 = addn ? _fields[1].NullValue.Int16 : (short)0;
				byte nullValue3 = _field.NullValue.Byte;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = (byte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The char cast takes the low 16 bits as a UTF-16 code unit, so 65 % 100 stores 'A', and a
		/// remainder of -1 stores code unit 0xFFFF.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, char[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				short nullValue2 = addn ? _fields[1].NullValue.Int16 : (short)0;
				char nullValue3 = _field.NullValue.Char;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = (char)(col1[i] % col2[i]);
		}
		/// <summary>
		/// Because the remainder is computed in int before conversion, a zero divisor throws
		/// DivideByZeroException rather than producing NaN, as a floating-point remainder would.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, double[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				short nullValue2 = addn ? _fields[1].NullValue.Int16 : (short)0;
				double nullValue3 = _field.NullValue.Double;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = col1[i] % col2[i];
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = col1[i] % col2[i];
		}
		/// <summary>
		/// Remainders from a short divisor stay below 32768 in magnitude, well within the range of
		/// integers a float represents exactly, so the conversion loses nothing.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, float[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				short nullValue2 = addn ? _fields[1].NullValue.Int16 : (short)0;
				float nullValue3 = _field.NullValue.Single;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = col1[i] % col2[i];
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = col1[i] % col2[i];
		}
		/// <summary>
		/// The explicit decimal cast converts the int remainder that has already been computed;
		/// 1234567 % 1000 gives 567, stored as 567m.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, decimal[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				short nullValue2 = addn ? _fields[1].NullValue.Int16 : (short)0;
				decimal nullValue3 = _field.NullValue.Decimal;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = (decimal)(col1[i] % col2[i]);
		}
		/// <summary>
		/// With an sbyte divisor the remainder lies in -127..127; -130 % -128 gives -2, because the
		/// sign follows col1, not col2.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				// The col2 sentinel is read as SByte, so it is matched against the column's own
				// 8-bit signed values.
				sbyte nullValue2 = addn ? _fields[1].NullValue.SByte : (sbyte)0;
				long nullValue3 = _field.NullValue.Int64;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = col1[i] % col2[i];
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = col1[i] % col2[i];
		}
		/// <summary>
		/// The remainder is stored unchanged in the int result; 2147483647 % 100 gives 47.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				sbyte nullValue2 = addn ? _fields[1].NullValue.SByte : (sbyte)0;
				int nullValue3 = _field.NullValue.Int32;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = col1[i] % col2[i];
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = col1[i] % col2[i];
		}
		/// <summary>
		/// A remainder from an sbyte divisor always fits in a short, so this cast never drops bits.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				sbyte nullValue2 = addn ? _fields[1].NullValue.SByte : (sbyte)0;
				short nullValue3 = _field.NullValue.Int16;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = (short)(col1[i] % col2[i]);
		}
		/// <summary>
		/// Since the remainder's magnitude is at most 127, the sbyte cast is exact here: -1000 % 7
		/// gives -6.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				sbyte nullValue2 = addn ? _fields[1].NullValue.SByte : (sbyte)0;
				sbyte nullValue3 = _field.NullValue.SByte;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = (sbyte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// Negative remainders wrap under the byte cast in an unchecked context: -9 % 4 gives -1,
		/// stored as 255.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				sbyte nullValue2 = addn ? _fields[1].NullValue.SByte : (sbyte)0;
				byte nullValue3 = _field.NullValue.Byte;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = (byte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// A negative remainder cast to char lands at the top of the code-unit range, so -3 is
		/// stored as code unit 0xFFFD.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				sbyte nullValue2 = addn ? _fields[1].NullValue.SByte : (sbyte)0;
				char nullValue3 = _field.NullValue.Char;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = (char)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The remainder converts to double exactly; a divisor of 1 gives 0, stored as 0.0, and a
		/// zero divisor still throws.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				sbyte nullValue2 = addn ? _fields[1].NullValue.SByte : (sbyte)0;
				double nullValue3 = _field.NullValue.Double;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = col1[i] % col2[i];
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = col1[i] % col2[i];
		}
		/// <summary>
		/// A remainder of at most 127 in magnitude converts to float exactly.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				sbyte nullValue2 = addn ? _fields[1].NullValue.SByte : (sbyte)0;
				float nullValue3 = _field.NullValue.Single;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = col1[i] % col2[i];
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = col1[i] % col2[i];
		}
		/// <summary>
		/// The decimal result equals the int remainder; -130 % 7 gives -4, stored as -4m.
		/// </summary>
		internal override void Op(int[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				sbyte nullValue2 = addn ? _fields[1].NullValue.SByte : (sbyte)0;
				decimal nullValue3 = _field.NullValue.Decimal;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = (decimal)(col1[i] % col2[i]);
		}
		/// <summary>
		/// A byte divisor lies in 0..255 and is never negative, but the remainder still carries
		/// col1's sign: -600 % 256 gives -88.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, long[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				// The col2 sentinel is read as Byte; when col2 does not allow nulls, the
				// placeholder 0 is never compared, because addn is false.
				byte nullValue2 = addn ? _fields[1].NullValue.Byte : (byte)0;
				long nullValue3 = _field.NullValue.Int64;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = col1[i] % col2[i];
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = col1[i] % col2[i];
		}
		/// <summary>
		/// The remainder's magnitude is at most 254 and is stored unchanged; -1000 % 255 gives
		/// -235.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, int[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				byte nullValue2 = addn ? _fields[1].NullValue.Byte : (byte)0;
				int nullValue3 = _field.NullValue.Int32;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = col1[i] % col2[i];
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = col1[i] % col2[i];
		}
		/// <summary>
		/// With the remainder within -254..254, the short cast never loses bits.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, short[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				byte nullValue2 = addn ? _fields[1].NullValue.Byte : (byte)0;
				short nullValue3 = _field.NullValue.Int16;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = (short)(col1[i] % col2[i]);
		}
		/// <summary>
		/// In an unchecked context, remainders from 128 to 254 wrap negative under the sbyte cast:
		/// 200 % 255 gives 200, stored as -56.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				byte nullValue2 = addn ? _fields[1].NullValue.Byte : (byte)0;
				sbyte nullValue3 = _field.NullValue.SByte;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = (sbyte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// Non-negative remainders fit a byte exactly, but a negative col1 wraps in an unchecked
		/// context: -1 % 10 gives -1, stored as 255.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, byte[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				byte nullValue2 = addn ? _fields[1].NullValue.Byte : (byte)0;
				byte nullValue3 = _field.NullValue.Byte;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = (byte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The byte divisor keeps the remainder within -254..254, and the char cast maps any
		/// negative result to the top of the code-unit range.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, char[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				byte nullValue2 = addn ? _fields[1].NullValue.Byte : (byte)0;
				char nullValue3 = _field.NullValue.Char;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = (char)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The int remainder converts exactly to double; 1000 % 7 gives 6, stored as 6.0.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, double[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				byte nullValue2 = addn ? _fields[1].NullValue.Byte : (byte)0;
				double nullValue3 = _field.NullValue.Double;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = col1[i] % col2[i];
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = col1[i] % col2[i];
		}
		/// <summary>
		/// A remainder from a byte divisor is small enough to convert to float exactly.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, float[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				byte nullValue2 = addn ? _fields[1].NullValue.Byte : (byte)0;
				float nullValue3 = _field.NullValue.Single;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = col1[i] % col2[i];
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = col1[i] % col2[i];
		}
		/// <summary>
		/// The remainder converts to decimal without rounding; 255 % 16 gives 15, stored as 15m.
		/// </summary>
		internal override void Op(int[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				byte nullValue2 = addn ? _fields[1].NullValue.Byte : (byte)0;
				decimal nullValue3 = _field.NullValue.Decimal;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = (decimal)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The char divisor widens to its code-unit value, 0..65535, so 'A' divides as 65: 200 %
		/// 'A' gives 5. A '\0' divisor throws DivideByZeroException unless the row is flagged null
		/// first.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, long[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				// '\0' is the placeholder for a non-nullable col2; it is never compared, because
				// addn guards the test.
				char nullValue2 = addn ? _fields[1].NullValue.Char : '\0';
				long nullValue3 = _field.NullValue.Int64;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = col1[i] % col2[i];
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = col1[i] % col2[i];
		}
		/// <summary>
		/// With a char divisor the remainder's magnitude is at most 65534, which fits the int
		/// result directly.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, int[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				char nullValue2 = addn ? _fields[1].NullValue.Char : '\0';
				int nullValue3 = _field.NullValue.Int32;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = col1[i] % col2[i];
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = col1[i] % col2[i];
		}
		/// <summary>
		/// A char divisor can exceed 32767, so in an unchecked context the short cast may wrap:
		/// 40000 % 50000 gives 40000, stored as -25536.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, short[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				char nullValue2 = addn ? _fields[1].NullValue.Char : '\0';
				short nullValue3 = _field.NullValue.Int16;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = (short)(col1[i] % col2[i]);
		}
		/// <summary>
		/// Only remainders in -128..127 survive the sbyte cast unchanged; in an unchecked context
		/// 150 % 1000 gives 150, stored as -106.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				char nullValue2 = addn ? _fields[1].NullValue.Char : '\0';
				sbyte nullValue3 = _field.NullValue.SByte;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = (sbyte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// In an unchecked context the byte cast keeps the low 8 bits of the remainder, so 511 %
		/// 1000 gives 511, stored as 255.
		/// </summary>
		internal override void Op(int[] col1, char[] col2, byte[] res, int count)
		{
			if (_useNull)
			{
				var addn = _fields[1].AllowNull;
				var an = _fields[0].AllowNull;
				int nullValue = an ? _fields[0].NullValue.Int32 : 0;
				char nullValue2 = addn ? _fields[1].NullValue.Char : '\0';
				byte nullValue3 = _field.NullValue.Byte;
				for (int i = 0; i < count && !_stopRequested; ++i)
				{
					if (an && nullValue == col1[i] || addn && nullValue2 == col2[i])
					{
						res[i] = nullValue3;
						continue;
					}
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_stopRequested; ++i)
					res[i] = (byte)(col1[i] % col2[i]);
		}
		#endregion
		#endregion
	}
}
