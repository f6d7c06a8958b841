/*
 * Divides a char column element by element by a short, sbyte, byte, char or double column and
 * writes each quotient into a result array of another numeric type. Each Op overload takes the two
 * operand arrays, the result array and a count, and fills res[0] through res[count-1] in one pass.
 * When the inherited _allowNull flag is set, it reads null sentinels from _columns[0], _columns[1]
 * and _resultColumn. Any row whose left or right value equals its column's sentinel then gets the
 * result sentinel instead of a quotient. Integral divisors use integer division, a double divisor
 * uses floating division, and the quotient is then converted to the result type.
 */
using System;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	/// <summary>
	/// Each overload overrides a BinaryOperation Op with the same shape: a null-aware loop when
	/// _allowNull is set and a plain loop otherwise, differing only in element types and the final
	/// cast.
	/// </summary>
	[DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class DivBinary : BinaryOperation
	{
		#region Div

		/// <summary>
		/// char and short are both promoted to int before dividing, so the quotient is an int
		/// truncated toward zero and then narrowed to short; for example 'A' (65) divided by -2
		/// gives -32.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, short[] res, int count)
		{
			// When _allowNull is false, no sentinel is read or compared, so every row receives a
			// real quotient.
			if (_allowNull)
			{
				// Each column's own flag decides whether its sentinel is compared at all; a column
				// that disallows nulls gets 0 as a placeholder that the && in the loop never
				// reaches.
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				short val1 = nc2 ? _columns[1].NullValue.shortValue : (short)0;

				// The result sentinel is read once, before the loop, and copied into every null
				// row.
				short nv = _resultColumn.NullValue.shortValue;

				// Only indexes below count are written, so a count of zero or less leaves res
				// untouched; arrays shorter than count raise IndexOutOfRangeException.
				for (int i = 0; i < count; i++)
				{
					// && binds tighter than ||, so a row is null when either side matches the
					// sentinel of a column that allows nulls. The test runs before dividing, so
					// with a right sentinel of 0 a zero divisor yields nv instead of an exception.
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				// A zero in col2 makes the integer division throw DivideByZeroException, and rows
				// written before it stay written.
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The int quotient is cast to sbyte, which in an unchecked context keeps only its low
		/// eight bits: a char value of 300 divided by 1 gives 300, stored as 44.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				short val1 = nc2 ? _columns[1].NullValue.shortValue : (short)0;

				sbyte nv = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// 'A' (65) divided by -1 gives -65, which a byte cast in an unchecked context stores as
		/// 191.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				short val1 = nc2 ? _columns[1].NullValue.shortValue : (short)0;

				byte nv = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// A negative quotient wraps into char's unsigned 16-bit range when unchecked: 100 / -3 =
		/// -33 becomes 65503.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				short val1 = nc2 ? _columns[1].NullValue.shortValue : (short)0;

				char nv = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The division is still integer division on int operands, and only the truncated quotient
		/// is widened: 'A' (65) / 2 yields 32.0, not 32.5.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				short val1 = nc2 ? _columns[1].NullValue.shortValue : (short)0;

				double nv = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (double)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// As in the double overload, the fraction is dropped before the float conversion; 7 / 2
		/// stores 3.0f.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				short val1 = nc2 ? _columns[1].NullValue.shortValue : (short)0;

				float nv = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}
		internal override void Op(char[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				short val1 = nc2 ? _columns[1].NullValue.shortValue : (short)0;

				decimal nv = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				// Going through double does not change the int quotient, since every int is
				// exactly representable as a double, so both branches store the same decimal; 65 /
				// 4 gives 16m either way.
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(double)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The sbyte divisor is promoted to int, so a negative divisor flips the sign: 'd' (100) /
		/// -7 = -14, widened to long without loss.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				sbyte val1 = nc2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				long nv = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The int quotient is stored as is; its extremes are ±65535, from dividing 65535 by 1 or
		/// by -1, well within int.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				sbyte val1 = nc2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				int nv = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// A quotient above 32767, such as 40000 / 1, does not fit a short and is narrowed by
		/// dropping high bits when unchecked, giving -25536.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				sbyte val1 = nc2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				short nv = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Casting 200 / 1 to sbyte keeps the low byte, 200, which reads as -56.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				sbyte val1 = nc2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				sbyte nv = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The divisor's sign carries through: 10 / -3 = -3, narrowed to byte as 253 when
		/// unchecked.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				sbyte val1 = nc2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				byte nv = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Dividing 'z' (122) by -1 gives -122, which becomes char 65414 when unchecked.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				sbyte val1 = nc2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				char nv = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Both operands are integral, so the quotient is truncated first: 9 / -2 = -4 is stored as
		/// -4.0.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				sbyte val1 = nc2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				double nv = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (double)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Every int quotient here has a magnitude of at most 65535, small enough for float to hold
		/// exactly.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				sbyte val1 = nc2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				float nv = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The null-aware branch converts the int quotient straight to decimal and the plain branch
		/// goes through double; the values match, so 50 / -8 gives -6m either way.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				sbyte val1 = nc2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;

				decimal nv = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(double)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// char and byte are both unsigned, so quotients here are never negative: 'A' (65) / 4 =
		/// 16.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				byte val1 = nc2 ? _columns[1].NullValue.byteValue : (byte)0;

				long nv = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The largest quotient is 65535 / 1 = 65535, and a zero byte divisor throws unless nulls
		/// are allowed and the right column's sentinel is 0.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				byte val1 = nc2 ? _columns[1].NullValue.byteValue : (byte)0;

				int nv = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Quotients from 32768 upward wrap negative in a short when unchecked: 65534 / 2 = 32767
		/// fits, while 65535 / 1 becomes -1.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				byte val1 = nc2 ? _columns[1].NullValue.byteValue : (byte)0;

				short nv = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Only quotients from 0 to 127 pass unchanged into an sbyte; 130 / 1 is stored as -126
		/// when unchecked.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				byte val1 = nc2 ? _columns[1].NullValue.byteValue : (byte)0;

				sbyte nv = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The byte cast keeps the low eight bits, so 300 / 1 stores 44 while 300 / 2 = 150 stores
		/// 150.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				byte val1 = nc2 ? _columns[1].NullValue.byteValue : (byte)0;

				byte nv = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The non-negative quotient never exceeds the char dividend, so the char cast returns it
		/// unchanged: 'a' (97) / 2 = 48, the character '0'.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				byte val1 = nc2 ? _columns[1].NullValue.byteValue : (byte)0;

				char nv = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The fraction is discarded before widening: 255 / 10 stores 25.0.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				byte val1 = nc2 ? _columns[1].NullValue.byteValue : (byte)0;

				double nv = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (double)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Integer division happens first, so 3 / 4 stores 0.0f.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				byte val1 = nc2 ? _columns[1].NullValue.byteValue : (byte)0;

				float nv = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The plain branch's double step is exact for these quotients, so it yields the same
		/// decimal as the null-aware branch: 1000 / 7 gives 142m.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				byte val1 = nc2 ? _columns[1].NullValue.byteValue : (byte)0;

				decimal nv = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(double)(col1[i] / col2[i]);
			}
		}

		// Char
		internal override void Op(char[] col1, char[] col2, long[] res, int count)
		{
			// Both char operands are promoted to int, so this is integer division with a
			// non-negative result: 'z' (122) / 'A' (65) = 1.
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				// Both sentinels are read as charValue but from different columns, so the left and
				// right sentinels can differ.
				char val1 = nc2 ? _columns[1].NullValue.charValue : (char)0;

				long nv = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// A zero char divisor throws DivideByZeroException; with nulls allowed and a right
		/// sentinel of zero, those rows get nv instead.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				char val1 = nc2 ? _columns[1].NullValue.charValue : (char)0;

				int nv = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Quotients range from 0 to 65535, and those above 32767 wrap negative: 65535 / 1 becomes
		/// -1 when unchecked.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				char val1 = nc2 ? _columns[1].NullValue.charValue : (char)0;

				short nv = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Only the low eight bits are kept, so 255 / 1 is stored as -1 when unchecked.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				char val1 = nc2 ? _columns[1].NullValue.charValue : (char)0;

				sbyte nv = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// 512 / 2 = 256 keeps only its low byte when unchecked and stores 0.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				char val1 = nc2 ? _columns[1].NullValue.charValue : (char)0;

				byte nv = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The quotient never exceeds the dividend, so the char cast leaves it unchanged: 'z' (122)
		/// / 2 = 61, the character '='.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				char val1 = nc2 ? _columns[1].NullValue.charValue : (char)0;

				char nv = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// 'A' (65) / 'B' (66) is 0 in integer division, so the row stores 0.0 even though the
		/// ratio is close to one.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				char val1 = nc2 ? _columns[1].NullValue.charValue : (char)0;

				double nv = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (double)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Integer division truncates first, so 99 / 'd' (100) stores 0.0f.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				char val1 = nc2 ? _columns[1].NullValue.charValue : (char)0;

				float nv = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}
		internal override void Op(char[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				char val1 = nc2 ? _columns[1].NullValue.charValue : (char)0;

				decimal nv = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				// Here both branches convert the int quotient straight to decimal; 200 / 3 gives
				// 66m.
				for (int i = 0; i < count; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		// Double
		internal override void Op(char[] col1, double[] col2, long[] res, int count)
		{
			// The char is promoted to double, so this is floating division: 'A' (65) / 2.0 = 32.5,
			// which the long cast truncates toward zero to 32.
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				// The right sentinel is compared with == on doubles, so only an exactly equal col2
				// value marks the row null.
				double val1 = nc2 ? _columns[1].NullValue.doubleValue : 0.0d;

				long nv = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				// A 0.0 divisor does not throw; it gives positive infinity, or NaN when the char
				// is also 0, and converting either to long yields an unspecified value in an
				// unchecked context.
				for (int i = 0; i < count; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Fractions are truncated toward zero, so 7 / -2.0 = -3.5 stores -3.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				double val1 = nc2 ? _columns[1].NullValue.doubleValue : 0.0d;

				int nv = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// A small divisor can push the quotient outside short's range: 65535 / 0.5 = 131070 gives
		/// an unspecified value when unchecked, while 100 / 0.5 stores 200.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				double val1 = nc2 ? _columns[1].NullValue.doubleValue : 0.0d;

				short nv = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// A divisor between -1 and 1 enlarges the quotient: 'A' (65) / 0.5 = 130 lies beyond
		/// sbyte's range, so the stored value is unspecified when unchecked.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				double val1 = nc2 ? _columns[1].NullValue.doubleValue : 0.0d;

				sbyte nv = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The fractional part is truncated before storing, so 10 / 4.0 = 2.5 stores 2.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				double val1 = nc2 ? _columns[1].NullValue.doubleValue : 0.0d;

				byte nv = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The quotient is truncated, then converted to char: 'd' (100) / 3.0 = 33.33 stores 33,
		/// the character '!'.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				double val1 = nc2 ? _columns[1].NullValue.doubleValue : 0.0d;

				char nv = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Here the full floating quotient is kept: 'A' (65) / 4.0 stores 16.25, and a 0.0 divisor
		/// stores infinity or NaN.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				double val1 = nc2 ? _columns[1].NullValue.doubleValue : 0.0d;

				double nv = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (double)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// The double quotient is rounded to the nearest float, so 1 / 3.0 keeps only float
		/// precision.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				double val1 = nc2 ? _columns[1].NullValue.doubleValue : 0.0d;

				float nv = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}
		/// <summary>
		/// Both branches convert the double quotient to decimal; 65 / 0.5 gives 130m, but a 0.0
		/// divisor produces infinity or NaN, and converting those to decimal throws
		/// OverflowException.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nc1 = _columns[0].AllowNull;
				bool nc2 = _columns[1].AllowNull;

				char val0 = nc1 ? _columns[0].NullValue.charValue : (char)0;
				double val1 = nc2 ? _columns[1].NullValue.doubleValue : 0.0d;

				decimal nv = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if (nc1 && val0 == col1[i] || nc2 && val1 == col2[i])
						res[i] = nv;
					else
						res[i] = (decimal)((double)(col1[i] / col2[i]));
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (decimal)((double)(col1[i] / col2[i]));
			}
		}

		#endregion
	}
}
