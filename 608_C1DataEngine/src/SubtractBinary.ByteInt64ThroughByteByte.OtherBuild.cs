/*
 * Subtracts a second column from a byte column element by element, writing count results into a
 * caller-supplied array whose element type picks the overload. When IsNullOperator is set, each
 * overload reads the operand null sentinels from args[0] and args[1] and the result sentinel from
 * opNullValue once, before its loop. It then writes that result sentinel for any row where either
 * operand equals its sentinel. Otherwise every row gets the plain difference, converted to the
 * result type. Each loop tests the stop field before every row, so setting stop ends the run early
 * and leaves the remaining result slots untouched.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Only overloads with a byte first operand appear here; the compiler picks one from the static
	/// types of the three arrays, so result width and wrapping depend on the array the caller
	/// allocates.
	/// </summary>
	internal class SubtractBinary : BinaryOperation
	{
		/// <summary>
		/// Byte minus long into byte: the difference is formed in long, then narrowed to its low
		/// eight bits when overflow checking is off, e.g. col1 5 minus col2 10 gives -5, stored as
		/// 251.
		/// </summary>
		internal override void Compute(byte[] col1, long[] col2, byte[] res, int count)
		{
			// IsNullOperator selects the sentinel-aware loop; the bare loop in the else branch
			// treats every value, including one equal to a sentinel, as an ordinary number.
			if (IsNullOperator)
			{
				bool allowNull1 = args[0].AllowNull;
				bool allowNull2 = args[1].AllowNull;
				// When the first operand allows no nulls its sentinel falls back to zero, but it
				// is never compared: allowNull1 is false and the && short-circuits, so a real zero
				// in col1 is not taken for null.
				byte nullValue1 = allowNull1 ? args[0].NullValue.ByteValue : (byte)0L;
				long nullValue2 = !allowNull2 ? 0L : args[1].NullValue.Int64Value;
				// The result sentinel is fetched once outside the loop, so a change to opNullValue
				// during the run does not affect rows already being processed.
				byte num = opNullValue.NullValue.ByteValue;
				// count, not the array lengths, bounds the loop; all three arrays need at least
				// count elements or indexing throws IndexOutOfRangeException. With count zero or
				// negative nothing is written.
				for (int index = 0; index < count && !stop; ++index)
				{
					// A row counts as null if either operand matches its sentinel; both sides are
					// compared as numbers after widening, and a genuine value equal to a sentinel
					// cannot be told apart, so it also yields num.
					if (allowNull1 && (int)nullValue1 == col1[index] || allowNull2 && nullValue2 == col2[index])
						res[index] = num;
					else
						res[index] = (byte)((long)col1[index] - col2[index]);
				}
			}
			else
			{
				// Without null handling, rows 0 to count-1 each get the difference unless stop
				// turns true partway.
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (byte)((long)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Char result: the long difference is narrowed to 16 bits when overflow checking is off,
		/// e.g. 3 minus 5 gives -2, stored as char 65534.
		/// </summary>
		internal override void Compute(byte[] col1, long[] col2, char[] res, int count)
		{
			if (IsNullOperator)
			{
				bool allowNull1 = args[0].AllowNull;
				bool allowNull2 = args[1].AllowNull;
				byte nullValue1 = allowNull1 ? args[0].NullValue.ByteValue : (byte)0L;
				long nullValue2 = !allowNull2 ? 0L : args[1].NullValue.Int64Value;
				// The result sentinel for a char column comes from mChar rather than a typed
				// accessor.
				char num = opNullValue.NullValue.mChar;
				for (int index = 0; index < count && !stop; ++index)
				{
					// Same null rule as the byte-result overload: one matching operand is enough
					// to emit the sentinel.
					if (allowNull1 && (int)nullValue1 == col1[index] || allowNull2 && nullValue2 == col2[index])
						res[index] = num;
					else
						res[index] = (char)((long)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (char)((long)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Double result: the long difference converts to double, exact only while its magnitude
		/// stays within 2^53; e.g. 0 minus (2^53 + 1) rounds to -2^53.
		/// </summary>
		internal override void Compute(byte[] col1, long[] col2, double[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				// accumulator holds the first operand's null sentinel, not a running total; it is
				// only read in the comparison below.
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				long num1 = flag2 ? args[1].NullValue.Int64Value : 0L;
				// mDouble supplies the double value written for null rows.
				double num2 = opNullValue.NullValue.mDouble;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (double)((long)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (double)((long)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Float result: the long difference converts to float, exact only up to magnitude 2^24;
		/// e.g. 0 minus 16777217 becomes -16777216.
		/// </summary>
		internal override void Compute(byte[] col1, long[] col2, float[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				long num1 = flag2 ? args[1].NullValue.Int64Value : 0L;
				float num2 = opNullValue.NullValue.mFloat;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (float)((long)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (float)((long)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Decimal result: every long converts to decimal without loss, so each non-null row holds
		/// the exact difference.
		/// </summary>
		internal override void Compute(byte[] col1, long[] col2, decimal[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				long num1 = flag2 ? args[1].NullValue.Int64Value : 0L;
				// mDecimal supplies the decimal value written for null rows.
				Decimal num2 = opNullValue.NullValue.mDecimal;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (Decimal)((long)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (Decimal)((long)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Byte minus int into long: the subtraction runs in int and the int result is then
		/// widened, e.g. 200 minus 300 gives -100, stored as -100L.
		/// </summary>
		internal override void Compute(byte[] col1, int[] col2, long[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				// The second operand's sentinel is read as an int through Int32Value to match
				// col2's element type.
				int num1 = flag2 ? args[1].NullValue.Int32Value : 0;
				long num2 = opNullValue.NullValue.Int64Value;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (long)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				// Each row's int difference is widened to long before storing.
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (long)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Int result: the explicit int conversion of col1 makes the subtraction int arithmetic, so
		/// the result is stored without any further cast.
		/// </summary>
		internal override void Compute(byte[] col1, int[] col2, int[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				int num1 = flag2 ? args[1].NullValue.Int32Value : 0;
				int num2 = opNullValue.NullValue.Int32Value;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (int)col1[index] - col2[index];
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (int)col1[index] - col2[index];
			}
		}

		/// <summary>
		/// Short result: the int difference keeps its low 16 bits when overflow checking is off,
		/// e.g. 0 minus 40000 gives -40000, stored as 25536.
		/// </summary>
		internal override void Compute(byte[] col1, int[] col2, short[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				int num1 = flag2 ? args[1].NullValue.Int32Value : 0;
				short num2 = opNullValue.NullValue.Int16Value;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (short)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (short)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Sbyte result: the int difference keeps its low eight bits, e.g. 10 minus 200 gives -190,
		/// stored as 66.
		/// </summary>
		internal override void Compute(byte[] col1, int[] col2, sbyte[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				int num1 = flag2 ? args[1].NullValue.Int32Value : 0;
				sbyte num2 = opNullValue.NullValue.SByteValue;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (sbyte)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (sbyte)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Byte result from an int operand: negative differences wrap, e.g. 1 minus 2 gives -1,
		/// stored as 255.
		/// </summary>
		internal override void Compute(byte[] col1, int[] col2, byte[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				int num1 = flag2 ? args[1].NullValue.Int32Value : 0;
				byte num2 = opNullValue.NullValue.ByteValue;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (byte)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (byte)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Char result: the int difference keeps its low 16 bits, e.g. 0 minus 70000 gives -70000,
		/// stored as char 61072.
		/// </summary>
		internal override void Compute(byte[] col1, int[] col2, char[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				int num1 = flag2 ? args[1].NullValue.Int32Value : 0;
				char num2 = opNullValue.NullValue.mChar;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (char)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (char)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Double result: every int converts to double exactly, so each non-null row holds the int
		/// difference unchanged.
		/// </summary>
		internal override void Compute(byte[] col1, int[] col2, double[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				int num1 = flag2 ? args[1].NullValue.Int32Value : 0;
				double num2 = opNullValue.NullValue.mDouble;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (double)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (double)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Float result: int differences above 2^24 in magnitude round, e.g. 0 minus 16777217
		/// becomes -16777216.
		/// </summary>
		internal override void Compute(byte[] col1, int[] col2, float[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				int num1 = flag2 ? args[1].NullValue.Int32Value : 0;
				float num2 = opNullValue.NullValue.mFloat;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (float)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (float)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Decimal result: the int difference converts exactly.
		/// </summary>
		internal override void Compute(byte[] col1, int[] col2, decimal[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				int num1 = flag2 ? args[1].NullValue.Int32Value : 0;
				Decimal num2 = opNullValue.NullValue.mDecimal;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (Decimal)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (Decimal)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Byte minus short: both are promoted to int, and the difference lies between -32767 and
		/// 33023, so the int subtraction cannot overflow and the widening to long is exact.
		/// </summary>
		internal override void Compute(byte[] col1, short[] col2, long[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				// The short sentinel defaults to zero when col2 allows no nulls; as with col1,
				// flag2 keeps it from ever being compared.
				short num1 = flag2 ? args[1].NullValue.Int16Value : (short)0;
				long num2 = opNullValue.NullValue.Int64Value;
				for (int index = 0; index < count && !stop; ++index)
				{
					// The short sentinel is widened to int and compared with col2 promoted to int,
					// so equality is by numeric value.
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (long)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (long)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Int result: the difference range -32767 to 33023 fits int, so no value is lost.
		/// </summary>
		internal override void Compute(byte[] col1, short[] col2, int[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				short num1 = flag2 ? args[1].NullValue.Int16Value : (short)0;
				int num2 = opNullValue.NullValue.Int32Value;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (int)col1[index] - col2[index];
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (int)col1[index] - col2[index];
			}
		}

		/// <summary>
		/// Short result: differences above 32767 wrap, e.g. 255 minus -32768 gives 33023, stored as
		/// -32513.
		/// </summary>
		internal override void Compute(byte[] col1, short[] col2, short[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				short num1 = flag2 ? args[1].NullValue.Int16Value : (short)0;
				short num2 = opNullValue.NullValue.Int16Value;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (short)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (short)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Sbyte result: e.g. 0 minus 200 gives -200, whose low eight bits store as 56.
		/// </summary>
		internal override void Compute(byte[] col1, short[] col2, sbyte[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				short num1 = flag2 ? args[1].NullValue.Int16Value : (short)0;
				sbyte num2 = opNullValue.NullValue.SByteValue;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (sbyte)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (sbyte)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Byte result: e.g. 0 minus 300 gives -300, whose low eight bits store as 212.
		/// </summary>
		internal override void Compute(byte[] col1, short[] col2, byte[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				short num1 = flag2 ? args[1].NullValue.Int16Value : (short)0;
				byte num2 = opNullValue.NullValue.ByteValue;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (byte)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (byte)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Char result: any negative difference wraps, e.g. 0 minus 1 gives -1, stored as char
		/// 65535.
		/// </summary>
		internal override void Compute(byte[] col1, short[] col2, char[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				short num1 = flag2 ? args[1].NullValue.Int16Value : (short)0;
				char num2 = opNullValue.NullValue.mChar;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (char)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (char)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Double result: the whole difference range fits double exactly.
		/// </summary>
		internal override void Compute(byte[] col1, short[] col2, double[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				short num1 = flag2 ? args[1].NullValue.Int16Value : (short)0;
				double num2 = opNullValue.NullValue.mDouble;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (double)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (double)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Float result: the difference range stays well below 2^24 in magnitude, so every non-null
		/// row is exact.
		/// </summary>
		internal override void Compute(byte[] col1, short[] col2, float[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				short num1 = flag2 ? args[1].NullValue.Int16Value : (short)0;
				float num2 = opNullValue.NullValue.mFloat;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (float)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (float)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Decimal result: the int difference converts exactly.
		/// </summary>
		internal override void Compute(byte[] col1, short[] col2, decimal[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				short num1 = flag2 ? args[1].NullValue.Int16Value : (short)0;
				Decimal num2 = opNullValue.NullValue.mDecimal;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (Decimal)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (Decimal)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Byte minus sbyte: the difference lies between -127 and 383, so the long result always
		/// equals the true difference.
		/// </summary>
		internal override void Compute(byte[] col1, sbyte[] col2, long[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				// The sbyte sentinel is read through SByteValue and, like the others, is only
				// compared when flag2 is true.
				sbyte num1 = flag2 ? args[1].NullValue.SByteValue : (sbyte)0;
				long num2 = opNullValue.NullValue.Int64Value;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (long)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (long)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Int result: the -127 to 383 range fits int directly.
		/// </summary>
		internal override void Compute(byte[] col1, sbyte[] col2, int[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				sbyte num1 = flag2 ? args[1].NullValue.SByteValue : (sbyte)0;
				int num2 = opNullValue.NullValue.Int32Value;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (int)col1[index] - col2[index];
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (int)col1[index] - col2[index];
			}
		}

		/// <summary>
		/// Short result: the whole -127 to 383 range fits short, so the narrowing cast never alters
		/// a value.
		/// </summary>
		internal override void Compute(byte[] col1, sbyte[] col2, short[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				sbyte num1 = flag2 ? args[1].NullValue.SByteValue : (sbyte)0;
				short num2 = opNullValue.NullValue.Int16Value;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (short)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (short)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Sbyte result: differences outside -128 to 127 wrap, e.g. 200 minus -100 gives 300,
		/// stored as 44.
		/// </summary>
		internal override void Compute(byte[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				sbyte num1 = flag2 ? args[1].NullValue.SByteValue : (sbyte)0;
				sbyte num2 = opNullValue.NullValue.SByteValue;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (sbyte)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (sbyte)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Byte result: e.g. 255 minus -128 gives 383, stored as 127; 0 minus 1 gives -1, stored as
		/// 255.
		/// </summary>
		internal override void Compute(byte[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				sbyte num1 = flag2 ? args[1].NullValue.SByteValue : (sbyte)0;
				byte num2 = opNullValue.NullValue.ByteValue;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (byte)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (byte)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Char result: negative differences wrap, e.g. 0 minus 127 gives -127, stored as char
		/// 65409.
		/// </summary>
		internal override void Compute(byte[] col1, sbyte[] col2, char[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				sbyte num1 = flag2 ? args[1].NullValue.SByteValue : (sbyte)0;
				char num2 = opNullValue.NullValue.mChar;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (char)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (char)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Double result: the narrow difference range converts exactly.
		/// </summary>
		internal override void Compute(byte[] col1, sbyte[] col2, double[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				sbyte num1 = flag2 ? args[1].NullValue.SByteValue : (sbyte)0;
				double num2 = opNullValue.NullValue.mDouble;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (double)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (double)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Float result: the narrow difference range converts exactly.
		/// </summary>
		internal override void Compute(byte[] col1, sbyte[] col2, float[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				sbyte num1 = flag2 ? args[1].NullValue.SByteValue : (sbyte)0;
				float num2 = opNullValue.NullValue.mFloat;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (float)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (float)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Decimal result: the narrow difference range converts exactly.
		/// </summary>
		internal override void Compute(byte[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				sbyte num1 = flag2 ? args[1].NullValue.SByteValue : (sbyte)0;
				Decimal num2 = opNullValue.NullValue.mDecimal;
				for (int index = 0; index < count && !stop; ++index)
				{
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (Decimal)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (Decimal)((int)col1[index] - col2[index]);
			}
		}

		/// <summary>
		/// Byte minus byte into long: both are promoted to int, the difference lies between -255
		/// and 255, and widening keeps it exact, e.g. 10 minus 250 gives -240.
		/// </summary>
		internal override void Compute(byte[] col1, byte[] col2, long[] res, int count)
		{
			if (IsNullOperator)
			{
				bool flag1 = args[0].AllowNull;
				bool flag2 = args[1].AllowNull;
				byte accumulator = flag1 ? args[0].NullValue.ByteValue : (byte)0L;
				// Both sentinels are bytes here; each defaults to zero when its operand allows no
				// nulls and is then skipped by its flag.
				byte num1 = flag2 ? args[1].NullValue.ByteValue : (byte)0L;
				long num2 = opNullValue.NullValue.Int64Value;
				for (int index = 0; index < count && !stop; ++index)
				{
					// Both byte sentinels are widened to int for comparison, so a row is null when
					// either byte equals its own sentinel.
					if (flag1 && (int)accumulator == col1[index] || flag2 && (int)num1 == col2[index])
						res[index] = num2;
					else
						res[index] = (long)((int)col1[index] - col2[index]);
				}
			}
			else
			{
				// The bare loop stores each difference as long, stopping early only if stop
				// becomes true.
				for (int index = 0; index < count && !stop; ++index)
					res[index] = (long)((int)col1[index] - col2[index]);
			}
		}
	}
}
