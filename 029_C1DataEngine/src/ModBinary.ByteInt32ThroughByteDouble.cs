/*
 * Computes element-wise remainders with a byte left operand. Each Op overload walks rows 0 to
 * count-1, computes col1[i] % col2[i] and stores the result in res[i], converted to the result
 * array's element type. The overloads differ only in the right operand's type (int, short, sbyte,
 * byte, char or double here) and the result type. When _allowNull is set, each overload reads null
 * sentinels from _columns[0], _columns[1] and _resultColumn. A row whose left or right value
 * equals its column's sentinel gets the result column's sentinel instead of a remainder. When
 * _allowNull is clear, every row is computed with no sentinel test.
 */
namespace C1.DataEngine
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Right operand int. Both operands are int inside the %, so the remainder is an int that
		/// converts implicitly to float. Its sign follows the non-negative byte dividend and its
		/// size never exceeds that dividend, so it lies in 0..255 and converts exactly. For
		/// example, 200 % 7 = 4 gives 4f.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, float[] res, int count)
		{
 			// _allowNull is not declared in this class. When it is false, the else branch treats
 			// every row as real data and runs no sentinel test.
 			if (_allowNull)
			{
				// Each input column's AllowNull is read once, before the loop, so only a nullable
				// operand's sentinel takes part in the per-row test.
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				// When a column is not nullable, its sentinel local is a zero placeholder that is
				// never compared, because the && in the loop stops at the false flag.
				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				int c2NullValue = c2AllowNull ? _columns[1].NullValue.intValue : 0;
				float resNullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					// A row counts as null if either operand equals its column's sentinel, so an
					// ordinary value equal to the sentinel is also written out as null. The test
					// runs before the remainder, so a null row with a zero divisor is never
					// divided.
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				// Each of col1, col2 and res must hold at least count elements, or indexing throws
				// IndexOutOfRangeException. A zero int divisor here throws DivideByZeroException.
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Decimal result. The int remainder converts implicitly and exactly to decimal. For
		/// example, 255 % -10 = 5 becomes 5m, because C# gives the remainder the dividend's sign.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				int c2NullValue = c2AllowNull ? _columns[1].NullValue.intValue : 0;
				// The result sentinel is read whatever the input flags are, since either operand
				// alone can make a row null.
				decimal resNullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Right operand short. Byte and short both promote to int for %, and the int remainder
		/// widens to long without loss. For example, 100 % 30 = 10 becomes 10L.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, long[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				// The (short) 0 only gives the conditional a short type. It is not read when the
				// right column is not nullable.
				short c2NullValue = c2AllowNull ? _columns[1].NullValue.shortValue : (short) 0;
				long resNullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Int result, so no cast is needed. For example, 17 % -5 is 2, because the sign follows
		/// the non-negative byte dividend.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, int[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				short c2NullValue = c2AllowNull ? _columns[1].NullValue.shortValue : (short) 0;
				int resNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Short result. An explicit cast is needed because % on promoted operands yields int. The
		/// remainder is at most the byte dividend, at most 255, so the cast keeps its value.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, short[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				short c2NullValue = c2AllowNull ? _columns[1].NullValue.shortValue : (short) 0;
				short resNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (short) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Sbyte result. The remainder ranges over 0..255 but sbyte holds -128..127, so in the
		/// default unchecked context a remainder above 127 wraps. For example, 200 % 300 = 200
		/// becomes (sbyte) -56.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, sbyte[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				short c2NullValue = c2AllowNull ? _columns[1].NullValue.shortValue : (short) 0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (sbyte) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Byte result. The remainder never exceeds the byte dividend, so the cast back to byte
		/// keeps it. For example, 250 % 64 = 58.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				short c2NullValue = c2AllowNull ? _columns[1].NullValue.shortValue : (short) 0;
				byte resNullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (byte) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Char result. The remainder, 0..255, is stored as the char with that code. For example,
		/// 65 % 100 = 65 yields 'A'.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, char[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				short c2NullValue = c2AllowNull ? _columns[1].NullValue.shortValue : (short) 0;
				char resNullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (char) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Double result. The remainder is computed in int arithmetic first, so 7 % 2 gives 1.0
		/// rather than a fraction. The int converts to double exactly.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, double[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				short c2NullValue = c2AllowNull ? _columns[1].NullValue.shortValue : (short) 0;
				double resNullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Float result. The int remainder converts implicitly to float, and values up to 255 are
		/// exact.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, float[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				short c2NullValue = c2AllowNull ? _columns[1].NullValue.shortValue : (short) 0;
				float resNullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Decimal result from a short divisor. A zero divisor in a non-null row throws
		/// DivideByZeroException from the int remainder, before any decimal conversion.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				short c2NullValue = c2AllowNull ? _columns[1].NullValue.shortValue : (short) 0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Right operand sbyte. A negative divisor still gives a non-negative remainder. For
		/// example, 10 % -3 = 1 is stored as 1L.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, long[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				// The sbyte sentinel and each col2 value are both promoted to int before ==, so a
				// sentinel of -1 matches only -1.
				sbyte c2NullValue = c2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
				long resNullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Int result with no cast. An sbyte divisor of -128 works normally: 255 % -128 = 127.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, int[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				sbyte c2NullValue = c2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
				int resNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Short result from an sbyte divisor. The remainder is smaller than the divisor's
		/// magnitude, which is at most 128, so it is at most 127 and the cast keeps it.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, short[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				sbyte c2NullValue = c2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
				short resNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (short) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Sbyte result. With an sbyte divisor the remainder is at most 127, so it fits without
		/// wrapping. For example, 200 % 127 = 73.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, sbyte[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				sbyte c2NullValue = c2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (sbyte) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Byte result. The remainder is 0..127 for an sbyte divisor, so the byte cast keeps it.
		/// For example, 90 % -7 = 6.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, byte[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				sbyte c2NullValue = c2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
				byte resNullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (byte) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Char result. For example, 48 % 50 = 48 is stored as the character with code 48, '0'.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, char[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				sbyte c2NullValue = c2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
				char resNullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (char) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Double result. The remainder is formed in int before widening, so 9 % 4 yields 1.0.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, double[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				sbyte c2NullValue = c2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
				double resNullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Float result for an sbyte divisor. The int remainder, 0..127, converts exactly.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, float[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				sbyte c2NullValue = c2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
				float resNullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Decimal result. For example, 13 % -4 = 1 becomes 1m.
		/// </summary>
		internal override void Op(byte[] col1, sbyte[] col2, decimal[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				sbyte c2NullValue = c2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte) 0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Both operands byte. They are promoted to int for %, so a byte divisor of 0 in a non-null
		/// row throws DivideByZeroException. For example, 255 % 16 = 15 becomes 15L.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				// Each input column supplies its own byteValue sentinel, so the two inputs may
				// mark null with different values.
				byte c2NullValue = c2AllowNull ? _columns[1].NullValue.byteValue : (byte) 0;
				long resNullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Int result. A dividend smaller than the divisor comes back unchanged: 3 % 10 = 3.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				byte c2NullValue = c2AllowNull ? _columns[1].NullValue.byteValue : (byte) 0;
				int resNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Short result. The remainder is below the byte divisor, so it is at most 254 and the cast
		/// does not change it.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				byte c2NullValue = c2AllowNull ? _columns[1].NullValue.byteValue : (byte) 0;
				short resNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (short) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Sbyte result. Remainders above 127 wrap in the default unchecked context. For example,
		/// 250 % 251 = 250 becomes -6.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				byte c2NullValue = c2AllowNull ? _columns[1].NullValue.byteValue : (byte) 0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (sbyte) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Byte result. The remainder is smaller than the byte divisor, so the cast is lossless.
		/// For example, 100 % 9 = 1.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				byte c2NullValue = c2AllowNull ? _columns[1].NullValue.byteValue : (byte) 0;
				byte resNullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (byte) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Char result. For example, 200 % 97 = 6 is stored as the char with code 6.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				byte c2NullValue = c2AllowNull ? _columns[1].NullValue.byteValue : (byte) 0;
				char resNullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (char) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Double result from two bytes. The value is an int remainder widened exactly, so 10 % 4 =
		/// 2 becomes 2.0.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				byte c2NullValue = c2AllowNull ? _columns[1].NullValue.byteValue : (byte) 0;
				double resNullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Float result. The byte-by-byte remainder, at most 254, converts without rounding.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				byte c2NullValue = c2AllowNull ? _columns[1].NullValue.byteValue : (byte) 0;
				float resNullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Decimal result. For example, 17 % 5 = 2 becomes 2m.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				byte c2NullValue = c2AllowNull ? _columns[1].NullValue.byteValue : (byte) 0;
				decimal resNullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Right operand char. A char promotes to int in % by its UTF-16 code. For example, 100 %
		/// 'A' (65) = 35 is stored as 35L.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, long[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				// '\0' is the placeholder for a non-nullable right column. The && short-circuit in
				// the loop never reads it.
				char c2NullValue = c2AllowNull ? _columns[1].NullValue.charValue : '\0';
				long resNullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Int result. For example, 200 % 'z' (code 122) = 78.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, int[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				char c2NullValue = c2AllowNull ? _columns[1].NullValue.charValue : '\0';
				int resNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Short result. The remainder stays within 0..255, so the cast keeps it.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, short[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				char c2NullValue = c2AllowNull ? _columns[1].NullValue.charValue : '\0';
				short resNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (short) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Sbyte result. A remainder above 127 wraps in the default unchecked context. For example,
		/// 150 % a char with code 200 gives 150, stored as -106.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, sbyte[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				char c2NullValue = c2AllowNull ? _columns[1].NullValue.charValue : '\0';
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (sbyte) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Byte result. The remainder is at most the byte dividend, so it fits.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				char c2NullValue = c2AllowNull ? _columns[1].NullValue.charValue : '\0';
				byte resNullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (byte) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Char result. For example, 120 % '(' (code 40) = 0 gives the char with code 0.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, char[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				char c2NullValue = c2AllowNull ? _columns[1].NullValue.charValue : '\0';
				char resNullValue = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (char) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (char) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Double result. The char-divisor remainder is an int, so 9 % a char with code 4 gives
		/// 1.0.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, double[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				char c2NullValue = c2AllowNull ? _columns[1].NullValue.charValue : '\0';
				double resNullValue = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Float result. The int remainder, at most 255, converts exactly.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, float[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				char c2NullValue = c2AllowNull ? _columns[1].NullValue.charValue : '\0';
				float resNullValue = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Decimal result. For example, 70 % a char with code 30 gives 10m.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				char c2NullValue = c2AllowNull ? _columns[1].NullValue.charValue : '\0';
				decimal resNullValue = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = col1[i] % col2[i];
			}
		}
		/// <summary>
		/// Right operand double. The byte is promoted to double and % is a floating-point
		/// remainder, so 7 % 2.5 = 2.0. The cast to long truncates toward zero, so 7 % 2.6, about
		/// 1.8, gives 1.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, long[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				// The literal 0 converts to 0.0 as a placeholder. It is not read when the right
				// column is not nullable.
				double c2NullValue = c2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				long resNullValue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					// The byte left value and its byte sentinel compare as ints, while col2[i] and
					// its sentinel compare as doubles by exact equality.
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (long) (col1[i] % col2[i]);
				}
			}
			else
			{
				// A double divisor of 0 does not throw. The floating-point remainder yields NaN
				// instead.
				for (int i = 0; i < count; i++)
					res[i] = (long) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Int result. The fractional part of the remainder is dropped. For example, 10 % 3.5 = 3.0
		/// gives 3, and 10 % 4.2, about 1.6, gives 1.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, int[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				double c2NullValue = c2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				int resNullValue = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (int) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (int) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Short result. For example, 255 % 100.5 = 54.0 gives 54.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, short[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				double c2NullValue = c2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				short resNullValue = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (short) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (short) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Sbyte result. The double remainder is truncated and then narrowed. For example, 50 % 7.5
		/// = 5.0 gives 5.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, sbyte[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				double c2NullValue = c2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				sbyte resNullValue = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (sbyte) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (sbyte) (col1[i] % col2[i]);
			}
		}
		/// <summary>
		/// Byte result. Truncation can turn a nonzero remainder into 0. For example, 9 % 2.75 =
		/// 0.75 gives 0.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
		{
 			if (_allowNull)
			{
				bool c1AllowNull = _columns[0].AllowNull;
				bool c2AllowNull = _columns[1].AllowNull;

				byte c1NullValue = c1AllowNull ? _columns[0].NullValue.byteValue : (byte) 0;
				double c2NullValue = c2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				byte resNullValue = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((c1AllowNull && c1NullValue == col1[i]) ||
						(c2AllowNull && c2NullValue == col2[i]))
						res[i] = resNullValue;
					else
						res[i] = (byte) (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
					res[i] = (byte) (col1[i] % col2[i]);
			}
		}
	}
}
