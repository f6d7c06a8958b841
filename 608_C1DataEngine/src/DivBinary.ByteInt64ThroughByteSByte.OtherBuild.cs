/*
 * Divides a byte column by a long, int, short or sbyte column, row by row, and stores each
 * quotient in a result array of a given numeric or char type for the first count rows. Every
 * overload runs the same way. When the null-check flag is set, it reads the operands' null
 * settings and the destination's null value once. It then writes that destination value for any
 * row where either input equals its operand's null value, and divides the other rows. When the
 * flag is clear, it divides every row. Each loop tests the abort flag before each row, and the
 * division is integer division whatever the result type.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Divide overrides that take a byte left operand. The class is not partial, so _bCheckNull,
	/// _flgAbort, _operands and _dest come from BinaryOperation or a class above it. _operands[0]
	/// describes col1 and _operands[1] describes col2.
	/// </summary>
	internal class DivBinary : BinaryOperation
	{
		/// <summary>
		/// Writes res[0] through res[count-1] and reads the same rows of col1 and col2. If count
		/// exceeds the length of any of the three arrays, it raises IndexOutOfRangeException at
		/// that row. A count of zero or less writes nothing.
		/// </summary>
		internal override void Divide(byte[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_bCheckNull)
			{
				// The null settings are read once per call, not once per row. When an operand does
				// not allow nulls, its placeholder 0 is never compared, because the short-circuit
				// && below skips the test.
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				long null2 = (col2Exp) ? _operands[1].NullValue.Int64Value : 0;
				// The destination's null value is typed to match res, so each overload reads a
				// different accessor on _dest.NullValue.
				sbyte nvOut = _dest.NullValue.SByteValue;
				// _flgAbort is re-read before each row, so the loop stops at the next row once the
				// flag is set. Rows already written stay, and rows not reached keep whatever res
				// held before.
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					// A row counts as null when either side equals its operand's null value, so a
					// real value that happens to equal that null value is also treated as null. A
					// zero divisor throws DivideByZeroException unless this test catches it first.
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// The dividend is 0 to 255, so the long quotient lies between -255 and 255
						// and truncates toward zero (7 / 2 = 3, 7 / -2 = -3). In an unchecked
						// context the sbyte cast keeps only the low eight bits: 200 / 1 = 200 is
						// stored as -56. A checked context throws OverflowException instead.
						res[i] = (sbyte)((long)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				// This branch does the same division without the null test, so values equal to an
				// operand's null value are divided like ordinary data.
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (sbyte)((long)col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract as the sbyte overload above. Here the quotient is narrowed to byte.
		/// </summary>
		internal override void Divide(byte[] col1, long[] col2, byte[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				long null2 = (col2Exp) ? _operands[1].NullValue.Int64Value : 0;
				byte nvOut = _dest.NullValue.ByteValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// Only negative quotients change under the byte cast in an unchecked
						// context: 200 / -1 = -200 is stored as 56, and 10 / -3 = -3 is stored as
						// 253.
						res[i] = (byte)((long)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (byte)((long)col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract, with the quotient stored as a char code unit.
		/// </summary>
		internal override void Divide(byte[] col1, long[] col2, char[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				long null2 = (col2Exp) ? _operands[1].NullValue.Int64Value : 0;
				char nvOut = _dest.NullValue.charValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// A negative quotient wraps to a high code unit in an unchecked context: 7
						// / -1 = -7 is stored as 65529. A non-negative quotient keeps its value.
						res[i] = (char)((long)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (char)((long)col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract, with a double result.
		/// </summary>
		internal override void Divide(byte[] col1, long[] col2, double[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				long null2 = (col2Exp) ? _operands[1].NullValue.Int64Value : 0;
				double nvOut = _dest.NullValue.doubleValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// The cast to double happens after the integer division, so 7 / 2 gives
						// 3.0, not 3.5. Every quotient of magnitude up to 255 is exact as a
						// double.
						res[i] = (double)((long)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (double)((long)col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract, with a float result.
		/// </summary>
		internal override void Divide(byte[] col1, long[] col2, float[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				long null2 = (col2Exp) ? _operands[1].NullValue.Int64Value : 0;
				float nvOut = _dest.NullValue.floatValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// The fraction is already lost before the conversion: 255 / 2 = 127 is
						// stored as 127f.
						res[i] = (float)((long)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (float)((long)col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract, with a decimal result.
		/// </summary>
		internal override void Divide(byte[] col1, long[] col2, decimal[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				long null2 = (col2Exp) ? _operands[1].NullValue.Int64Value : 0;
				decimal nvOut = _dest.NullValue.decimalValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// Converting a long to decimal is exact, so 9 / 4 = 2 is stored as 2m.
						res[i] = (decimal)((long)col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (decimal)((long)col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Overloads from here on take an int divisor. The byte dividend is promoted to int, the
		/// division runs in int, and the int quotient is widened to long without a cast.
		/// </summary>
		internal override void Divide(byte[] col1, int[] col2, long[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				int null2 = (col2Exp) ? _operands[1].NullValue.Int32Value : 0;
				long nvOut = _dest.NullValue.Int64Value;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// The dividend is at most 255, so the int.MinValue / -1 overflow cannot
						// occur. For example, 255 / -1 = -255.
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = col1[i] / col2[i]; }
			}
		}
		/// <summary>
		/// Same row contract, with an int result.
		/// </summary>
		internal override void Divide(byte[] col1, int[] col2, int[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				int null2 = (col2Exp) ? _operands[1].NullValue.Int32Value : 0;
				int nvOut = _dest.NullValue.Int32Value;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// No cast is needed because the int quotient already matches res. Its
						// magnitude never exceeds 255.
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = col1[i] / col2[i]; }
			}
		}
		/// <summary>
		/// Same row contract, with a short result.
		/// </summary>
		internal override void Divide(byte[] col1, int[] col2, short[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				int null2 = (col2Exp) ? _operands[1].NullValue.Int32Value : 0;
				short nvOut = _dest.NullValue.Int16Value;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// A quotient between -255 and 255 always fits in short, so this cast never
						// changes the value.
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (short)(col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract, with an sbyte result.
		/// </summary>
		internal override void Divide(byte[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				int null2 = (col2Exp) ? _operands[1].NullValue.Int32Value : 0;
				sbyte nvOut = _dest.NullValue.SByteValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// Quotients from -128 to 127 keep their value: 255 / 2 = 127 is stored
						// unchanged. In an unchecked context, 255 / 1 = 255 is stored as -1.
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (sbyte)(col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract, with a byte result.
		/// </summary>
		internal override void Divide(byte[] col1, int[] col2, byte[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				int null2 = (col2Exp) ? _operands[1].NullValue.Int32Value : 0;
				byte nvOut = _dest.NullValue.ByteValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// Only negative quotients wrap in an unchecked context: 100 / -7 = -14 is
						// stored as 242.
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (byte)(col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract, with a char result.
		/// </summary>
		internal override void Divide(byte[] col1, int[] col2, char[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				int null2 = (col2Exp) ? _operands[1].NullValue.Int32Value : 0;
				char nvOut = _dest.NullValue.charValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// The int quotient is taken as a code unit number. For example, 100 / 4 =
						// 25 is stored as code unit 25.
						res[i] = (char)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (char)(col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract, with a double result.
		/// </summary>
		internal override void Divide(byte[] col1, int[] col2, double[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				int null2 = (col2Exp) ? _operands[1].NullValue.Int32Value : 0;
				double nvOut = _dest.NullValue.doubleValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// The division stays integral: 1 / 3 = 0 is stored as 0.0.
						res[i] = (double)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (double)(col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract, with a float result.
		/// </summary>
		internal override void Divide(byte[] col1, int[] col2, float[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				int null2 = (col2Exp) ? _operands[1].NullValue.Int32Value : 0;
				float nvOut = _dest.NullValue.floatValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// 254 / 4 = 63 is stored as 63f, because the .5 is dropped before the
						// conversion.
						res[i] = (float)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (float)(col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract, with a decimal result.
		/// </summary>
		internal override void Divide(byte[] col1, int[] col2, decimal[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				int null2 = (col2Exp) ? _operands[1].NullValue.Int32Value : 0;
				decimal nvOut = _dest.NullValue.decimalValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// The int-to-decimal conversion is exact: 9 / 2 = 4 is stored as 4m.
						res[i] = (decimal)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (decimal)(col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Overloads from here on take a short divisor. Both operands are promoted to int before
		/// dividing, and the int quotient is widened to long.
		/// </summary>
		internal override void Divide(byte[] col1, short[] col2, long[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				// (short)0 gives the conditional expression a short type, so it matches the short
				// null value.
				short null2 = (col2Exp) ? _operands[1].NullValue.Int16Value : (short)0;
				long nvOut = _dest.NullValue.Int64Value;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// 255 / -32768 = 0, because the quotient truncates toward zero.
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = col1[i] / col2[i]; }
			}
		}
		/// <summary>
		/// Same row contract, with an int result.
		/// </summary>
		internal override void Divide(byte[] col1, short[] col2, int[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				short null2 = (col2Exp) ? _operands[1].NullValue.Int16Value : (short)0;
				int nvOut = _dest.NullValue.Int32Value;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = col1[i] / col2[i]; }
			}
		}
		/// <summary>
		/// Same row contract, with a short result.
		/// </summary>
		internal override void Divide(byte[] col1, short[] col2, short[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				short null2 = (col2Exp) ? _operands[1].NullValue.Int16Value : (short)0;
				short nvOut = _dest.NullValue.Int16Value;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// The quotient's magnitude is at most 255, so the short cast keeps its
						// value.
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (short)(col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract, with an sbyte result.
		/// </summary>
		internal override void Divide(byte[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				short null2 = (col2Exp) ? _operands[1].NullValue.Int16Value : (short)0;
				sbyte nvOut = _dest.NullValue.SByteValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// Quotients outside -128 to 127 wrap in an unchecked context: 150 / 1 is
						// stored as -106.
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (sbyte)(col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract, with a byte result.
		/// </summary>
		internal override void Divide(byte[] col1, short[] col2, byte[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				short null2 = (col2Exp) ? _operands[1].NullValue.Int16Value : (short)0;
				byte nvOut = _dest.NullValue.ByteValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// In an unchecked context, 50 / -5 = -10 is stored as 246.
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (byte)(col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract, with a char result.
		/// </summary>
		internal override void Divide(byte[] col1, short[] col2, char[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				short null2 = (col2Exp) ? _operands[1].NullValue.Int16Value : (short)0;
				char nvOut = _dest.NullValue.charValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						res[i] = (char)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (char)(col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract, with a double result. The int quotient converts implicitly, so no
		/// cast appears.
		/// </summary>
		internal override void Divide(byte[] col1, short[] col2, double[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				short null2 = (col2Exp) ? _operands[1].NullValue.Int16Value : (short)0;
				double nvOut = _dest.NullValue.doubleValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// The division is still integer division: 5 / 2 stores 2.0, not 2.5.
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = col1[i] / col2[i]; }
			}
		}
		/// <summary>
		/// Same row contract, with a float result and an implicit conversion.
		/// </summary>
		internal override void Divide(byte[] col1, short[] col2, float[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				short null2 = (col2Exp) ? _operands[1].NullValue.Int16Value : (short)0;
				float nvOut = _dest.NullValue.floatValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// 9 / 4 stores 2f, because the remainder is dropped before the conversion.
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = col1[i] / col2[i]; }
			}
		}
		/// <summary>
		/// Same row contract, with a decimal result.
		/// </summary>
		internal override void Divide(byte[] col1, short[] col2, decimal[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				short null2 = (col2Exp) ? _operands[1].NullValue.Int16Value : (short)0;
				decimal nvOut = _dest.NullValue.decimalValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						res[i] = (decimal)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (decimal)(col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Overloads from here on take an sbyte divisor, whose range is -128 to 127. Both operands
		/// are promoted to int before dividing.
		/// </summary>
		internal override void Divide(byte[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				// (sbyte)0 keeps the conditional expression typed as sbyte.
				sbyte null2 = (col2Exp) ? _operands[1].NullValue.SByteValue : (sbyte)0;
				long nvOut = _dest.NullValue.Int64Value;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// Truncation toward zero gives 255 / -128 = -1, not -2. The quotient is
						// widened to long.
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = col1[i] / col2[i]; }
			}
		}
		/// <summary>
		/// Same row contract, with an int result.
		/// </summary>
		internal override void Divide(byte[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				sbyte null2 = (col2Exp) ? _operands[1].NullValue.SByteValue : (sbyte)0;
				int nvOut = _dest.NullValue.Int32Value;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// The int quotient is stored as is. Its smallest possible value is 255 /
						// -1 = -255.
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = col1[i] / col2[i]; }
			}
		}
		/// <summary>
		/// Same row contract, with a short result.
		/// </summary>
		internal override void Divide(byte[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				sbyte null2 = (col2Exp) ? _operands[1].NullValue.SByteValue : (sbyte)0;
				short nvOut = _dest.NullValue.Int16Value;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						res[i] = (short)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (short)(col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract, with an sbyte result.
		/// </summary>
		internal override void Divide(byte[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				sbyte null2 = (col2Exp) ? _operands[1].NullValue.SByteValue : (sbyte)0;
				sbyte nvOut = _dest.NullValue.SByteValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// 100 / -1 = -100 fits in sbyte. In an unchecked context, 200 / 1 = 200 is
						// stored as -56.
						res[i] = (sbyte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (sbyte)(col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract, with a byte result.
		/// </summary>
		internal override void Divide(byte[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				sbyte null2 = (col2Exp) ? _operands[1].NullValue.SByteValue : (sbyte)0;
				byte nvOut = _dest.NullValue.ByteValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// In an unchecked context, 128 / -128 = -1 is stored as 255.
						res[i] = (byte)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (byte)(col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract, with a char result.
		/// </summary>
		internal override void Divide(byte[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				sbyte null2 = (col2Exp) ? _operands[1].NullValue.SByteValue : (sbyte)0;
				char nvOut = _dest.NullValue.charValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// Negative quotients become high code units in an unchecked context: 3 /
						// -3 = -1 is stored as 65535.
						res[i] = (char)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (char)(col1[i] / col2[i]); }
			}
		}
		/// <summary>
		/// Same row contract, with a double result and an implicit conversion.
		/// </summary>
		internal override void Divide(byte[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				sbyte null2 = (col2Exp) ? _operands[1].NullValue.SByteValue : (sbyte)0;
				double nvOut = _dest.NullValue.doubleValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// 255 / -2 = -127 is stored as -127.0, because the division truncates
						// before the conversion.
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = col1[i] / col2[i]; }
			}
		}
		/// <summary>
		/// Same row contract, with a float result.
		/// </summary>
		internal override void Divide(byte[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				sbyte null2 = (col2Exp) ? _operands[1].NullValue.SByteValue : (sbyte)0;
				float nvOut = _dest.NullValue.floatValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// 10 / 3 = 3 is stored as 3f.
						res[i] = col1[i] / col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = col1[i] / col2[i]; }
			}
		}
		/// <summary>
		/// Same row contract, with a decimal result.
		/// </summary>
		internal override void Divide(byte[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_bCheckNull)
			{
				bool col1Exp = _operands[0].AllowNull, col2Exp = _operands[1].AllowNull;
				byte null1 = (col1Exp) ? _operands[0].NullValue.ByteValue : (byte)0;
				sbyte null2 = (col2Exp) ? _operands[1].NullValue.SByteValue : (sbyte)0;
				decimal nvOut = _dest.NullValue.decimalValue;
				for (int i = 0; i < count && !_flgAbort; ++i)
				{
					if ((col1Exp && null1 == col1[i]) || (col2Exp && null2 == col2[i]))
					{
						res[i] = nvOut;
					}
					else
					{
						// The int-to-decimal conversion is exact: 255 / 100 = 2 is stored as 2m.
						res[i] = (decimal)(col1[i] / col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_flgAbort; ++i) { res[i] = (decimal)(col1[i] / col2[i]); }
			}
		}
	}
}
