/*
 * Element-wise division kernels for DivBinary, one overload per combination of left column type,
 * right column type and result column type: long by float, long by decimal, int by long and int by
 * int. Each overload walks the first count rows, divides col1[i] by col2[i] using the arithmetic
 * C# picks for that operand pair, and casts the quotient to the result element type. When the
 * inherited checkNulls flag is set, the null sentinels of both operands and of the result are read
 * once before the loop. Any row whose left or right value equals its operand's sentinel then gets
 * the result sentinel instead of a quotient. Every loop tests the inherited cancelled flag before
 * each row, so after a cancellation the remaining rows of res keep whatever they held.
 */
namespace C1.DataEngine
{
	// operation binary divide operation

	internal class DivBinary : BinaryOperation
	{
		// operations ////////////////////////////////////////////////////////////////////////////

		internal override void Compute(long[] col1, float[] col2, short[] res, int count)
		{
			// The null-aware path is chosen once per call, so the plain loop in the else branch
			// pays no per-row sentinel tests.
			if (checkNulls)
			{
				// AllowNull decides whether an operand has a sentinel at all; when it is false the
				// matching sentinel local stays at its default, and the short-circuit && keeps
				// that default from ever being compared.
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				long o1N2 = o1N ? operands[0].NullValue.Int64Value : default(long);
				float o2N2 = o2N ? operands[1].NullValue.SingleValue : default(float);
				// The result sentinel is read through the accessor for the result element type,
				// Int16Value here, so that it can be stored directly in res.
				short rN = result.NullValue.Int16Value;

				// One matching sentinel on either side is enough to null the row, and the division
				// is then skipped, so a right-side sentinel of zero never reaches the divide. For
				// long / float the long is converted to float first, so a left value above
				// 16777216 can lose its low digits; the float quotient is then truncated toward
				// zero by the short cast, e.g. 7 / 2f is 3.5f and stores 3.
				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (short)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (short)(col1[i] / col2[i]);
		}

		/// <summary>
		/// Same pattern with an sbyte result; the float quotient is truncated toward zero, so -7 /
		/// 2f gives -3.5f and stores -3.
		/// </summary>
		internal override void Compute(long[] col1, float[] col2, sbyte[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				long o1N2 = o1N ? operands[0].NullValue.Int64Value : default(long);
				float o2N2 = o2N ? operands[1].NullValue.SingleValue : default(float);
				sbyte rN = result.NullValue.SByteValue;

				// cancelled is tested before each row, so a cancel between rows stops the loop
				// with res filled only up to the last row processed.
				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (sbyte)(col1[i] / col2[i]);
		}

		/// <summary>
		/// Byte result: the fractional part is dropped before storing, so 9 / 4f gives 2.25f and
		/// stores 2.
		/// </summary>
		internal override void Compute(long[] col1, float[] col2, byte[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				long o1N2 = o1N ? operands[0].NullValue.Int64Value : default(long);
				float o2N2 = o2N ? operands[1].NullValue.SingleValue : default(float);
				byte rN = result.NullValue.ByteValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (byte)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (byte)(col1[i] / col2[i]);
		}

		/// <summary>
		/// The truncated float quotient is stored as a UTF-16 code unit, so 130 / 2f gives 65f and
		/// stores the char 'A'.
		/// </summary>
		internal override void Compute(long[] col1, float[] col2, char[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				long o1N2 = o1N ? operands[0].NullValue.Int64Value : default(long);
				float o2N2 = o2N ? operands[1].NullValue.SingleValue : default(float);
				char rN = result.NullValue.CharValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (char)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (char)(col1[i] / col2[i]);
		}

		/// <summary>
		/// The division itself is still done in float and only the quotient is widened to double,
		/// so the stored value carries float precision; 1 / 3f stores about 0.3333333 rather than a
		/// full double third.
		/// </summary>
		internal override void Compute(long[] col1, float[] col2, double[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				long o1N2 = o1N ? operands[0].NullValue.Int64Value : default(long);
				float o2N2 = o2N ? operands[1].NullValue.SingleValue : default(float);
				double rN = result.NullValue.DoubleValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = col1[i] / col2[i];
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = col1[i] / col2[i];
		}

		/// <summary>
		/// The result type equals the arithmetic type, so the cast changes nothing; a divisor of 0f
		/// that is not a null sentinel yields infinity or NaN rather than an exception.
		/// </summary>
		internal override void Compute(long[] col1, float[] col2, float[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				long o1N2 = o1N ? operands[0].NullValue.Int64Value : default(long);
				float o2N2 = o2N ? operands[1].NullValue.SingleValue : default(float);
				float rN = result.NullValue.SingleValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (float)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (float)(col1[i] / col2[i]);
		}

		/// <summary>
		/// The float quotient is converted to decimal, and that conversion throws OverflowException
		/// when the quotient is NaN, infinite or beyond decimal's range. So a zero divisor that is
		/// not a null sentinel ends the call with an exception, leaving later rows unwritten.
		/// </summary>
		internal override void Compute(long[] col1, float[] col2, decimal[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				long o1N2 = o1N ? operands[0].NullValue.Int64Value : default(long);
				float o2N2 = o2N ? operands[1].NullValue.SingleValue : default(float);
				decimal rN = result.NullValue.DecimalValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (decimal)(col1[i] / col2[i]);
		}

		/// <summary>
		/// Long by decimal: the long converts to decimal exactly, so unlike the float overloads no
		/// digits of the left value are lost before dividing.
		/// </summary>
		internal override void Compute(long[] col1, decimal[] col2, long[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				long o1N2 = o1N ? operands[0].NullValue.Int64Value : default(long);
				decimal o2N2 = o2N ? operands[1].NullValue.DecimalValue : default(decimal);
				long rN = result.NullValue.Int64Value;

				// The division is done in decimal and the quotient is truncated toward zero to a
				// long, so 7 / 2.9m gives 2. A zero divisor throws DivideByZeroException for that
				// row.
				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (long)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (long)(col1[i] / col2[i]);
		}

		/// <summary>
		/// The decimal quotient is truncated toward zero, and the explicit decimal-to-int
		/// conversion throws OverflowException when the truncated value lies outside int's range,
		/// e.g. 5000000000 / 1m.
		/// </summary>
		internal override void Compute(long[] col1, decimal[] col2, int[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				long o1N2 = o1N ? operands[0].NullValue.Int64Value : default(long);
				decimal o2N2 = o2N ? operands[1].NullValue.DecimalValue : default(decimal);
				int rN = result.NullValue.Int32Value;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (int)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (int)(col1[i] / col2[i]);
		}

		/// <summary>
		/// Same conversion to short: 100000 / 2m is 50000m, above 32767, so it throws
		/// OverflowException and the remaining rows are not computed.
		/// </summary>
		internal override void Compute(long[] col1, decimal[] col2, short[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				long o1N2 = o1N ? operands[0].NullValue.Int64Value : default(long);
				decimal o2N2 = o2N ? operands[1].NullValue.DecimalValue : default(decimal);
				short rN = result.NullValue.Int16Value;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (short)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (short)(col1[i] / col2[i]);
		}

		/// <summary>
		/// The result range is -128..127; -7 / 2m gives -3.5m, which is truncated toward zero to
		/// -3.
		/// </summary>
		internal override void Compute(long[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				long o1N2 = o1N ? operands[0].NullValue.Int64Value : default(long);
				decimal o2N2 = o2N ? operands[1].NullValue.DecimalValue : default(decimal);
				sbyte rN = result.NullValue.SByteValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (sbyte)(col1[i] / col2[i]);
		}

		/// <summary>
		/// Byte accepts 0..255 only, so a quotient of -1 or below, e.g. -1 / 1m, throws
		/// OverflowException, while -0.5m truncates to 0 and is stored.
		/// </summary>
		internal override void Compute(long[] col1, decimal[] col2, byte[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				long o1N2 = o1N ? operands[0].NullValue.Int64Value : default(long);
				decimal o2N2 = o2N ? operands[1].NullValue.DecimalValue : default(decimal);
				byte rN = result.NullValue.ByteValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (byte)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (byte)(col1[i] / col2[i]);
		}

		/// <summary>
		/// The decimal quotient is truncated and converted to a UTF-16 code unit, so 130 / 2m
		/// stores 'A'; values outside 0..65535 throw OverflowException.
		/// </summary>
		internal override void Compute(long[] col1, decimal[] col2, char[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				long o1N2 = o1N ? operands[0].NullValue.Int64Value : default(long);
				decimal o2N2 = o2N ? operands[1].NullValue.DecimalValue : default(decimal);
				char rN = result.NullValue.CharValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (char)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (char)(col1[i] / col2[i]);
		}

		/// <summary>
		/// The division is done in decimal, so 7 / 2.9m stores about 2.41 in the double column.
		/// </summary>
		internal override void Compute(long[] col1, decimal[] col2, double[] res, int count)
		{
			// As in the other overloads, a zero divisor only escapes DivideByZeroException when it
			// equals the right operand's null sentinel.
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				long o1N2 = o1N ? operands[0].NullValue.Int64Value : default(long);
				decimal o2N2 = o2N ? operands[1].NullValue.DecimalValue : default(decimal);
				double rN = result.NullValue.DoubleValue;

				// Only the conversion of the finished decimal quotient to double rounds; the
				// division itself keeps decimal's 28-29 significant digits.
				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (double)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (double)(col1[i] / col2[i]);
		}

		/// <summary>
		/// The decimal quotient is converted to float, so 7 / 2.9m stores about 2.41.
		/// </summary>
		internal override void Compute(long[] col1, decimal[] col2, float[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				long o1N2 = o1N ? operands[0].NullValue.Int64Value : default(long);
				decimal o2N2 = o2N ? operands[1].NullValue.DecimalValue : default(decimal);
				float rN = result.NullValue.SingleValue;

				// The float conversion rounds the decimal quotient to about seven significant
				// digits.
				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (float)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (float)(col1[i] / col2[i]);
		}

		/// <summary>
		/// The division is done in decimal, so fractional quotients reach this column. For example,
		/// 7 / 2.9m stores about 2.41.
		/// </summary>
		internal override void Compute(long[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				long o1N2 = o1N ? operands[0].NullValue.Int64Value : default(long);
				decimal o2N2 = o2N ? operands[1].NullValue.DecimalValue : default(decimal);
				decimal rN = result.NullValue.DecimalValue;

				// No cast is needed: the long is promoted to decimal and the decimal quotient is
				// stored as is. A non-sentinel zero divisor throws DivideByZeroException.
				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = col1[i] / col2[i];
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = col1[i] / col2[i];
		}

		/// <summary>
		/// The int is widened to long and integer division truncates toward zero, so 7 / 2L stores
		/// 3 and -7 / 2L stores -3; a zero divisor that is not a null sentinel throws
		/// DivideByZeroException.
		/// </summary>
		internal override void Compute(int[] col1, long[] col2, long[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				int o1N2 = o1N ? operands[0].NullValue.Int32Value : default(int);
				// The left sentinel is read as Int32Value because the left column is int, while
				// the right one is read as Int64Value; each sentinel is read in its own column's
				// type.
				long o2N2 = o2N ? operands[1].NullValue.Int64Value : default(long);
				long rN = result.NullValue.Int64Value;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (long)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (long)(col1[i] / col2[i]);
		}

		/// <summary>
		/// The dividend is an int and the divisor a nonzero whole number, so the quotient's
		/// magnitude never exceeds the dividend's. Narrowing to int therefore keeps every quotient
		/// except int.MinValue / -1L.
		/// </summary>
		internal override void Compute(int[] col1, long[] col2, int[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				int o1N2 = o1N ? operands[0].NullValue.Int32Value : default(int);
				long o2N2 = o2N ? operands[1].NullValue.Int64Value : default(long);
				int rN = result.NullValue.Int32Value;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (int)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (int)(col1[i] / col2[i]);
		}

		/// <summary>
		/// The long quotient is narrowed to short, so only whole numbers reach res, e.g. 1000 / 3L
		/// stores 333.
		/// </summary>
		internal override void Compute(int[] col1, long[] col2, short[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				int o1N2 = o1N ? operands[0].NullValue.Int32Value : default(int);
				long o2N2 = o2N ? operands[1].NullValue.Int64Value : default(long);
				short rN = result.NullValue.Int16Value;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (short)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (short)(col1[i] / col2[i]);
		}

		/// <summary>
		/// Narrowed to sbyte after truncation: -100 / 3L is -33.
		/// </summary>
		internal override void Compute(int[] col1, long[] col2, sbyte[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				int o1N2 = o1N ? operands[0].NullValue.Int32Value : default(int);
				long o2N2 = o2N ? operands[1].NullValue.Int64Value : default(long);
				sbyte rN = result.NullValue.SByteValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (sbyte)(col1[i] / col2[i]);
		}

		/// <summary>
		/// Narrowed to byte after truncation: 255 / 2L is 127.
		/// </summary>
		internal override void Compute(int[] col1, long[] col2, byte[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				int o1N2 = o1N ? operands[0].NullValue.Int32Value : default(int);
				long o2N2 = o2N ? operands[1].NullValue.Int64Value : default(long);
				byte rN = result.NullValue.ByteValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (byte)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (byte)(col1[i] / col2[i]);
		}

		/// <summary>
		/// The truncated long quotient becomes a UTF-16 code unit, so 130 / 2L stores 'A'.
		/// </summary>
		internal override void Compute(int[] col1, long[] col2, char[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				int o1N2 = o1N ? operands[0].NullValue.Int32Value : default(int);
				long o2N2 = o2N ? operands[1].NullValue.Int64Value : default(long);
				char rN = result.NullValue.CharValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (char)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (char)(col1[i] / col2[i]);
		}

		/// <summary>
		/// Both operands are integers, so the division is done in long and truncated before being
		/// widened: 7 / 2L stores 3.0, not 3.5.
		/// </summary>
		internal override void Compute(int[] col1, long[] col2, double[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				int o1N2 = o1N ? operands[0].NullValue.Int32Value : default(int);
				long o2N2 = o2N ? operands[1].NullValue.Int64Value : default(long);
				double rN = result.NullValue.DoubleValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = col1[i] / col2[i];
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = col1[i] / col2[i];
		}

		/// <summary>
		/// Same long division first, then implicit conversion to float: 7 / 2L stores 3f.
		/// </summary>
		internal override void Compute(int[] col1, long[] col2, float[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				int o1N2 = o1N ? operands[0].NullValue.Int32Value : default(int);
				long o2N2 = o2N ? operands[1].NullValue.Int64Value : default(long);
				float rN = result.NullValue.SingleValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = col1[i] / col2[i];
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = col1[i] / col2[i];
		}

		/// <summary>
		/// The truncated long quotient converts to decimal exactly, so 7 / 2L stores 3m, not 3.5m.
		/// </summary>
		internal override void Compute(int[] col1, long[] col2, decimal[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				int o1N2 = o1N ? operands[0].NullValue.Int32Value : default(int);
				long o2N2 = o2N ? operands[1].NullValue.Int64Value : default(long);
				decimal rN = result.NullValue.DecimalValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (decimal)(col1[i] / col2[i]);
		}

		/// <summary>
		/// The division is done in int, not long; only the truncated quotient is widened, so 7 / 2
		/// stores 3.
		/// </summary>
		internal override void Compute(int[] col1, int[] col2, long[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				int o1N2 = o1N ? operands[0].NullValue.Int32Value : default(int);
				int o2N2 = o2N ? operands[1].NullValue.Int32Value : default(int);
				long rN = result.NullValue.Int64Value;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (long)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (long)(col1[i] / col2[i]);
		}

		/// <summary>
		/// Integer division truncates toward zero, e.g. -7 / 2 is -3; a divisor of zero that is not
		/// a null sentinel throws DivideByZeroException.
		/// </summary>
		internal override void Compute(int[] col1, int[] col2, int[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				int o1N2 = o1N ? operands[0].NullValue.Int32Value : default(int);
				int o2N2 = o2N ? operands[1].NullValue.Int32Value : default(int);
				int rN = result.NullValue.Int32Value;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (int)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (int)(col1[i] / col2[i]);
		}

		/// <summary>
		/// The int quotient is narrowed to short, e.g. 1000 / 3 stores 333.
		/// </summary>
		internal override void Compute(int[] col1, int[] col2, short[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				int o1N2 = o1N ? operands[0].NullValue.Int32Value : default(int);
				int o2N2 = o2N ? operands[1].NullValue.Int32Value : default(int);
				short rN = result.NullValue.Int16Value;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (short)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (short)(col1[i] / col2[i]);
		}

		/// <summary>
		/// The int quotient is narrowed to sbyte, e.g. -100 / 3 stores -33.
		/// </summary>
		internal override void Compute(int[] col1, int[] col2, sbyte[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				int o1N2 = o1N ? operands[0].NullValue.Int32Value : default(int);
				int o2N2 = o2N ? operands[1].NullValue.Int32Value : default(int);
				sbyte rN = result.NullValue.SByteValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (sbyte)(col1[i] / col2[i]);
		}

		/// <summary>
		/// The int quotient is narrowed to byte, e.g. 255 / 2 stores 127.
		/// </summary>
		internal override void Compute(int[] col1, int[] col2, byte[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				int o1N2 = o1N ? operands[0].NullValue.Int32Value : default(int);
				int o2N2 = o2N ? operands[1].NullValue.Int32Value : default(int);
				byte rN = result.NullValue.ByteValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (byte)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (byte)(col1[i] / col2[i]);
		}

		/// <summary>
		/// The int quotient is stored as a UTF-16 code unit, so 130 / 2 stores 'A'.
		/// </summary>
		internal override void Compute(int[] col1, int[] col2, char[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				int o1N2 = o1N ? operands[0].NullValue.Int32Value : default(int);
				int o2N2 = o2N ? operands[1].NullValue.Int32Value : default(int);
				char rN = result.NullValue.CharValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = (char)(col1[i] / col2[i]);
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = (char)(col1[i] / col2[i]);
		}

		/// <summary>
		/// 7 / 2 is computed in int as 3 and only then widened, so the double column gets 3.0.
		/// </summary>
		internal override void Compute(int[] col1, int[] col2, double[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				int o1N2 = o1N ? operands[0].NullValue.Int32Value : default(int);
				int o2N2 = o2N ? operands[1].NullValue.Int32Value : default(int);
				double rN = result.NullValue.DoubleValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = col1[i] / col2[i];
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = col1[i] / col2[i];
		}

		/// <summary>
		/// The int quotient is converted to float after truncation, so 1 / 3 stores 0f rather than
		/// about 0.333.
		/// </summary>
		internal override void Compute(int[] col1, int[] col2, float[] res, int count)
		{
			if (checkNulls)
			{
				var o1N = this.operands[0].AllowNull;
				var o2N = this.operands[1].AllowNull;
				int o1N2 = o1N ? operands[0].NullValue.Int32Value : default(int);
				int o2N2 = o2N ? operands[1].NullValue.Int32Value : default(int);
				float rN = result.NullValue.SingleValue;

				for (int i = 0; i < count && !cancelled; i += 1)
					if ((o1N && o1N2 == col1[i]) || (o2N && o2N2 == col2[i]))
						res[i] = rN;
					else
						res[i] = col1[i] / col2[i];
			}
			else
				for (int i = 0; i < count && !cancelled; i += 1)
					res[i] = col1[i] / col2[i];
		}
	}
}
