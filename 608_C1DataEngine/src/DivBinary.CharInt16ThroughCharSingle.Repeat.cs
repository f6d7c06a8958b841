/*
 * Divides a column of char values row by row by a second column of short, sbyte, byte, char,
 * double or float values, storing each quotient in a result array of long, int, short, sbyte,
 * byte, char, double, float or decimal, with one Op overload per type triple. Every overload
 * follows the same path: when _allowNull is set it reads each input column's AllowNull flag and
 * null marker and the result column's marker once, then writes the result marker for any row where
 * either input equals its marker; otherwise it divides every row. Each loop covers the first count
 * entries and stops early once _cancelled is true, leaving later result entries untouched.
 * _columns, _resultColumn, _allowNull and _cancelled are not declared here, so they come from the
 * BinaryOperation base and are shared by all overloads.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Mathematical data operation: division.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class DivBinary : BinaryOperation
	{
		/// <summary>
		/// Char-by-short quotient as decimal. Both operands widen to decimal before dividing, so
		/// 'A' (65) over 2 gives 32.5 rather than the truncated 32 the integer overloads produce. A
		/// zero short divisor makes decimal division throw DivideByZeroException, which leaves the
		/// rest of res unwritten.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				// The flags are read once, before the loop. When a column does not allow nulls its
				// marker stays zero but is never compared, because the && short-circuits on the
				// false flag.
				bool allowNull1 = this._columns[0].AllowNull;
				bool allowNull2 = this._columns[1].AllowNull;
				char nullValue1 = allowNull1 ? this._columns[0].NullValue.charValue : '\x0000';
				short nullValue2 = allowNull2 ? this._columns[1].NullValue.shortValue : (short)0;
				// This value is stored for any row where either input holds its column's null
				// marker.
				decimal decimalValue = this._resultColumn.NullValue.decimalValue;
				// Cancellation is tested before each row, so once _cancelled becomes true the pass
				// ends after the row in progress.
				for (int index = 0; index < count && !this._cancelled; ++index)
					res[index] = allowNull1 && (int)nullValue1 == (int)col1[index] || allowNull2 && (int)nullValue2 == (int)col2[index] ? decimalValue : (decimal)col1[index] / (decimal)col2[index];
			}
			else
			{
				// With nulls disallowed every row is divided, including rows whose values happen
				// to equal a column's marker.
				for (int index = 0; index < count && !this._cancelled; ++index)
					res[index] = (decimal)col1[index] / (decimal)col2[index];
			}
		}
		/// <summary>
		/// Char-by-sbyte quotient as long. Both operands widen to long and integer division
		/// truncates toward zero, so 65 over -2 gives -32. A zero divisor throws
		/// DivideByZeroException.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				sbyte n1 = b1 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long n2 = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The char and its char marker, and the sbyte and its sbyte marker, are both
					// compared after promotion to int, so a row matches only on exact value
					// equality. A match in either column is enough to store the result marker.
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (long)col1[i] / (long)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)col1[i] / (long)col2[i];
				}
			}
		}
		/// <summary>
		/// Char-by-sbyte quotient as int. The dividend is at most 65535 and a nonzero sbyte divisor
		/// has magnitude at least 1, so the quotient always lies within -65535..65535 and fits in
		/// int.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				sbyte n1 = b1 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int n2 = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (int)col1[i] / (int)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)col1[i] / (int)col2[i];
				}
			}
		}
		/// <summary>
		/// The quotient is computed in int and then narrowed to short. In an unchecked context the
		/// cast keeps the low 16 bits, so 65535 over 1 becomes -1, while 65 over 2 stays 32.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				sbyte n1 = b1 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short n2 = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (short)((int)col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)((int)col1[i] / (int)col2[i]);
				}
			}
		}
		/// <summary>
		/// The quotient is narrowed to sbyte after int division. Values outside -128..127 wrap in
		/// an unchecked context, so 200 over 1 gives -56.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				sbyte n1 = b1 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte n2 = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (sbyte)((int)col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)((int)col1[i] / (int)col2[i]);
				}
			}
		}
		/// <summary>
		/// The quotient is narrowed to byte. A negative sbyte divisor gives a negative int quotient
		/// that wraps in an unchecked context: 65 over -1 gives -65, which is stored as 191.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				sbyte n1 = b1 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte n2 = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (byte)((int)col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)((int)col1[i] / (int)col2[i]);
				}
			}
		}
		/// <summary>
		/// The int quotient is cast back to char. 'd' (100) over 4 gives 25, while 65 over -1 gives
		/// -65, which wraps to 65471 in an unchecked context.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				sbyte n1 = b1 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char n2 = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (char)((int)col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)((int)col1[i] / (int)col2[i]);
				}
			}
		}
		/// <summary>
		/// Char-by-sbyte quotient as double. Both sides widen to double, so 65 over 2 is 32.5. A
		/// zero divisor gives positive or negative infinity, or NaN for 0 over 0, instead of an
		/// exception.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				sbyte n1 = b1 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double n2 = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (double)col1[i] / (double)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)col1[i] / (double)col2[i];
				}
			}
		}
		/// <summary>
		/// Same path as the double overload but in single precision, so 1 over 3 keeps only about
		/// seven significant digits (0.33333334).
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				sbyte n1 = b1 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float n2 = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (float)col1[i] / (float)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)col1[i] / (float)col2[i];
				}
			}
		}
		/// <summary>
		/// Both operands widen to decimal, so 65 over -4 gives exactly -16.25. A zero divisor
		/// throws DivideByZeroException.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				sbyte n1 = b1 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal n2 = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (decimal)col1[i] / (decimal)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)col1[i] / (decimal)col2[i];
				}
			}
		}
		/// <summary>
		/// Char-by-byte quotient as long. Both operands are non-negative, so the truncated quotient
		/// is too: 65 over 10 gives 6. A zero byte divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				byte n1 = b1 ? _columns[1].NullValue.byteValue : (byte)0;
				long n2 = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (long)col1[i] / (long)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)col1[i] / (long)col2[i];
				}
			}
		}
		/// <summary>
		/// Char-by-byte quotient as int. When the division does not throw, the result always falls
		/// within 0..65535.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				byte n1 = b1 ? _columns[1].NullValue.byteValue : (byte)0;
				int n2 = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (int)col1[i] / (int)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)col1[i] / (int)col2[i];
				}
			}
		}
		/// <summary>
		/// The quotient is narrowed to short, and values above 32767 wrap in an unchecked context:
		/// 65000 over 1 gives -536.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				byte n1 = b1 ? _columns[1].NullValue.byteValue : (byte)0;
				short n2 = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (short)((int)col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)((int)col1[i] / (int)col2[i]);
				}
			}
		}
		/// <summary>
		/// The quotient is narrowed to sbyte. In an unchecked context 130 over 1 wraps to -126,
		/// while 130 over 2 gives 65.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				byte n1 = b1 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte n2 = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (sbyte)((int)col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)((int)col1[i] / (int)col2[i]);
				}
			}
		}
		/// <summary>
		/// The cast keeps the low 8 bits of the int quotient. 600 over 2 is 300, which is stored as
		/// 44 in an unchecked context.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				byte n1 = b1 ? _columns[1].NullValue.byteValue : (byte)0;
				byte n2 = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (byte)((int)col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)((int)col1[i] / (int)col2[i]);
				}
			}
		}
		/// <summary>
		/// Dividend and divisor are both non-negative, so the int quotient never exceeds the
		/// dividend and the cast back to char cannot wrap. 'z' (122) over 2 gives 61, which is '='.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				byte n1 = b1 ? _columns[1].NullValue.byteValue : (byte)0;
				char n2 = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (char)((int)col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)((int)col1[i] / (int)col2[i]);
				}
			}
		}
		/// <summary>
		/// Char-by-byte quotient as double: 7 over 2 gives 3.5. A zero byte divisor gives positive
		/// infinity, or NaN when the char is also zero.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				byte n1 = b1 ? _columns[1].NullValue.byteValue : (byte)0;
				double n2 = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (double)col1[i] / (double)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)col1[i] / (double)col2[i];
				}
			}
		}
		/// <summary>
		/// Single-precision version of the double overload: 1 over 3 gives 0.33333334.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				byte n1 = b1 ? _columns[1].NullValue.byteValue : (byte)0;
				float n2 = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (float)col1[i] / (float)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)col1[i] / (float)col2[i];
				}
			}
		}
		/// <summary>
		/// The decimal quotient is exact up to decimal's precision: 1 over 3 gives
		/// 0.3333333333333333333333333333. A zero divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				byte n1 = b1 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal n2 = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (decimal)col1[i] / (decimal)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)col1[i] / (decimal)col2[i];
				}
			}
		}
		/// <summary>
		/// Char-by-char quotient as long. Both code units widen to long, so 'z' (122) over 'A' (65)
		/// gives 1. A divisor of '\0' throws DivideByZeroException.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				char n1 = b1 ? _columns[1].NullValue.charValue : (char)0;
				long n2 = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (long)col1[i] / (long)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)col1[i] / (long)col2[i];
				}
			}
		}
		/// <summary>
		/// The quotient of two non-negative values no larger than 65535 always fits in int. For
		/// example, 'A' over 'A' gives 1.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				char n1 = b1 ? _columns[1].NullValue.charValue : (char)0;
				int n2 = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (int)col1[i] / (int)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)col1[i] / (int)col2[i];
				}
			}
		}
		/// <summary>
		/// The quotient is narrowed to short. Only a divisor of '\x0001' can push it above 32767,
		/// because 65535 over 2 is 32767. In an unchecked context 40000 over 1 gives -25536.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				char n1 = b1 ? _columns[1].NullValue.charValue : (char)0;
				short n2 = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (short)((int)col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)((int)col1[i] / (int)col2[i]);
				}
			}
		}
		/// <summary>
		/// The quotient is narrowed to sbyte, and quotients above 127 wrap in an unchecked context:
		/// 300 over 2 is 150, which is stored as -106.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				char n1 = b1 ? _columns[1].NullValue.charValue : (char)0;
				sbyte n2 = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (sbyte)((int)col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)((int)col1[i] / (int)col2[i]);
				}
			}
		}
		/// <summary>
		/// A quotient above 255 keeps only its low 8 bits. 1000 over 3 is 333, which is stored as
		/// 77 in an unchecked context.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				char n1 = b1 ? _columns[1].NullValue.charValue : (char)0;
				byte n2 = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (byte)((int)col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)((int)col1[i] / (int)col2[i]);
				}
			}
		}
		/// <summary>
		/// The result never exceeds the dividend, so the cast back to char never wraps. 'd' (100)
		/// over '\x0003' gives 33, which is '!'.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				char n1 = b1 ? _columns[1].NullValue.charValue : (char)0;
				char n2 = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (char)((int)col1[i] / (int)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)((int)col1[i] / (int)col2[i]);
				}
			}
		}
		/// <summary>
		/// Both chars widen to double, so 'z' over 'A' gives about 1.8769. A '\0' divisor yields
		/// infinity, or NaN when both are '\0'.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				char n1 = b1 ? _columns[1].NullValue.charValue : (char)0;
				double n2 = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (double)col1[i] / (double)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)col1[i] / (double)col2[i];
				}
			}
		}
		/// <summary>
		/// Single-precision counterpart of the double overload. Both chars convert to float
		/// exactly, because every char value fits in float's 24-bit significand.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				char n1 = b1 ? _columns[1].NullValue.charValue : (char)0;
				float n2 = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (float)col1[i] / (float)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)col1[i] / (float)col2[i];
				}
			}
		}
		/// <summary>
		/// Both chars widen to decimal, giving a quotient exact to decimal's precision. A '\0'
		/// divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				char n1 = b1 ? _columns[1].NullValue.charValue : (char)0;
				decimal n2 = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (decimal)col1[i] / (decimal)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)col1[i] / (decimal)col2[i];
				}
			}
		}
		/// <summary>
		/// Char-by-double quotient as long. The char widens to double and the cast truncates toward
		/// zero, so 65 over 2.5 gives 26. Infinity, NaN, or any quotient outside long's range
		/// converts to a value the language leaves unspecified in an unchecked context.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				// The double marker is compared with ==, so a NaN marker never matches any row,
				// because NaN is unequal to every value, including itself.
				double n1 = b1 ? _columns[1].NullValue.doubleValue : 0.0;
				long n2 = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The double quotient is truncated toward zero: 65 over 0.3 is about 216.67, which is
		/// stored as 216.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				double n1 = b1 ? _columns[1].NullValue.doubleValue : 0.0;
				int n2 = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The quotient is truncated toward zero, so 65 over -0.5 gives -130.0, which is stored as
		/// -130.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				double n1 = b1 ? _columns[1].NullValue.doubleValue : 0.0;
				short n2 = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// 65 over 1.5 is about 43.33, which is stored as 43. 65 over 0.5 gives 130.0, which lies
		/// outside sbyte's range, so the stored value is unspecified in an unchecked context.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				double n1 = b1 ? _columns[1].NullValue.doubleValue : 0.0;
				sbyte n2 = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The quotient is truncated before narrowing to byte: 7 over 2.0 is 3.5, which is stored
		/// as 3.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				double n1 = b1 ? _columns[1].NullValue.doubleValue : 0.0;
				byte n2 = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The double quotient is truncated and then cast to char: 130 over 2.0 is 65.0, which
		/// gives 'A'.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				double n1 = b1 ? _columns[1].NullValue.doubleValue : 0.0;
				char n2 = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// No cast is needed because the char widens to double. 1 over 0.0 gives positive infinity,
		/// 0 over 0.0 gives NaN, and a negative-zero divisor flips the sign of the infinity.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				double n1 = b1 ? _columns[1].NullValue.doubleValue : 0.0;
				double n2 = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// The division runs in double precision and only the quotient is rounded to float, so 1
		/// over 3.0 is stored as 0.33333334.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				double n1 = b1 ? _columns[1].NullValue.doubleValue : 0.0;
				float n2 = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The double quotient is converted to decimal. That conversion throws OverflowException
		/// for NaN, infinity, or a value beyond decimal's range, so a zero divisor fails here
		/// instead of storing infinity. 1 over 4.0 gives 0.25.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				double n1 = b1 ? _columns[1].NullValue.doubleValue : 0.0;
				decimal n2 = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Char-by-float quotient as long. The char widens to float, the division runs in single
		/// precision, and the cast then truncates toward zero: 65 over 2.5f gives 26.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				float n1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				long n2 = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// 65 over 0.25f gives 260.0f, which is stored as 260.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				float n1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				int n2 = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncation is toward zero, so 65 over -4f gives -16.25f, which is stored as -16.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				float n1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				short n2 = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// 9 over 2f gives 4.5f, which is truncated to 4 before it is stored as sbyte.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				float n1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				sbyte n2 = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// 200 over 2f gives 100. A zero float divisor produces infinity or NaN before the cast,
		/// and the language leaves the byte result of converting those unspecified in an unchecked
		/// context.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				float n1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				byte n2 = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The float quotient is truncated and then cast to char: 'z' (122) over 2f gives 61.0f,
		/// which is stored as '='.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				float n1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				char n2 = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The quotient is computed in float and then widened to double, so 1 over 3f stores
		/// 0.3333333432674408 rather than the nearer double value of one third.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				char n0 = b0 ? _columns[0].NullValue.charValue : (char)0;
				float n1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				double n2 = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
						res[i] = n2;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}
	}
}
