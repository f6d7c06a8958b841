/*
 * Adds two typed columns row by row and writes each row's result into a column of the requested
 * result type. Each Op overload takes a left array of char or double, a right array of double,
 * float, decimal or long, and fills the first count entries of res. All overloads share one shape.
 * When _checked is set, a row where either operand equals its column's null sentinel gets the
 * result column's sentinel from _nop instead of a sum. Otherwise every row is summed and cast. In
 * both loops, iteration stops once _overflow reads true, and all three arrays must hold at least
 * count elements.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// The overloads are resolved by the static types of the three arrays. So the caller's array
	/// types fix both the type the addition runs in and the final conversion into res.
	/// </summary>
	class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// Sums char and double in double precision, then truncates toward zero into int. 'A' (65)
		/// plus 2.7 is 67.7, stored as 67; 65 plus -70.5 is -5.5, stored as -5.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, int[] res, int count)
		{
			// _checked picks the null-aware loop. The else loop has no sentinel test, so sentinel
			// values are added like ordinary numbers.
			if (_checked)
			{
				// When an operand's AllowNull is false, the && in the loop short-circuits before
				// its sentinel is compared. The zero default on the next line is therefore never
				// used in a comparison.
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				// Sentinels are read once, before the loop, and compared with exact ==. A NaN
				// sentinel in col2 would never match any cell, because NaN is unequal to
				// everything, itself included.
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; double v2 = check2 ? _nops[1].NullValue.DoubleValue : (double)0;
				// Result-column sentinel, written in place of the sum for every row where either
				// operand is null.
				int v = _nop.NullValue.Int32Value;
				// The loop ends as soon as _overflow reads true, and the remaining res entries
				// keep whatever they held.
				for (int i = 0; i < count && !_overflow; i++)
				{
					// Null propagates: if either operand is null, the row is null whatever the
					// other value is. Only the selected branch of ?: is evaluated, so a null row
					// never reaches the addition or the cast.
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (int)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					// A double sum outside int's range either throws OverflowException or yields
					// an unspecified value, depending on whether the conversion runs in a checked
					// context.
					res[i] = (int)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Same flow as the int overload, narrowed to short. 100 plus 0.9 is 100.9, stored as 100.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, short[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; double v2 = check2 ? _nops[1].NullValue.DoubleValue : (double)0;
				// The result sentinel is read as Int16Value to match the short result array.
				short v = _nop.NullValue.Int16Value;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Truncation toward zero also applies to negatives. 'A' (65) plus -0.5 is 64.5, stored as
		/// 64; only sums within -128..127 convert to a defined value.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; double v2 = check2 ? _nops[1].NullValue.DoubleValue : (double)0;
				sbyte v = _nop.NullValue.SByteValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Only sums in 0..255 convert to a defined value. 'A' plus 190.9 is 255.9, stored as 255.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, byte[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; double v2 = check2 ? _nops[1].NullValue.DoubleValue : (double)0;
				byte v = _nop.NullValue.ByteValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The result is a UTF-16 code unit. 'A' plus 1.9 is 66.9, truncated to 66, which is 'B'.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, char[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; double v2 = check2 ? _nops[1].NullValue.DoubleValue : (double)0;
				char v = _nop.NullValue.CharValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The + itself widens the char to double, so no cast is needed and the fraction is kept:
		/// 'A' plus 0.25 is 65.25.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, double[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; double v2 = check2 ? _nops[1].NullValue.DoubleValue : (double)0;
				double v = _nop.NullValue.DoubleValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: col1[i] + col2[i];
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}

		/// <summary>
		/// The addition still happens in double. The final cast rounds to the nearest float, so 65
		/// plus 0.1 is stored as the float closest to 65.1.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, float[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; double v2 = check2 ? _nops[1].NullValue.DoubleValue : (double)0;
				float v = _nop.NullValue.SingleValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (float)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (float)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The double sum is converted to decimal. That conversion throws OverflowException for
		/// NaN, infinity or values beyond decimal's range, in checked and unchecked contexts alike.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, decimal[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; double v2 = check2 ? _nops[1].NullValue.DoubleValue : (double)0;
				decimal v = _nop.NullValue.DecimalValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// From here the right column is float. char + float is computed in float, which holds
		/// every char value exactly because float represents whole numbers up to 2^24. The sum is
		/// then truncated into long: 65 plus 2.75f is 67.75f, stored as 67.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, long[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				// The float sentinel is compared with exact float equality, before any widening.
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; float v2 = check2 ? _nops[1].NullValue.SingleValue : (float)0;
				long v = _nop.NullValue.Int64Value;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (long)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (long)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Same float-precision sum as the long overload, truncated into int: 'A' plus -0.25f is
		/// 64.75f, stored as 64.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, int[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; float v2 = check2 ? _nops[1].NullValue.SingleValue : (float)0;
				int v = _nop.NullValue.Int32Value;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (int)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (int)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Same float-precision sum as the long overload, truncated into short.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, short[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; float v2 = check2 ? _nops[1].NullValue.SingleValue : (float)0;
				short v = _nop.NullValue.Int16Value;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// 'A' plus 62.5f is 127.5f, stored as 127, the top of sbyte's range.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; float v2 = check2 ? _nops[1].NullValue.SingleValue : (float)0;
				sbyte v = _nop.NullValue.SByteValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Truncation keeps only the whole part: 'A' plus 0.99f is stored as 65.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, byte[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; float v2 = check2 ? _nops[1].NullValue.SingleValue : (float)0;
				byte v = _nop.NullValue.ByteValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// 'A' plus 32.5f is 97.5f, truncated to 97, which is 'a'.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, char[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; float v2 = check2 ? _nops[1].NullValue.SingleValue : (float)0;
				char v = _nop.NullValue.CharValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The sum is formed in float and only then widened, so the result carries float precision.
		/// 'A' plus 0.1f is 65.1f, which as a double is 65.09999847412109375, not 65.1.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, double[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; float v2 = check2 ? _nops[1].NullValue.SingleValue : (float)0;
				double v = _nop.NullValue.DoubleValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: col1[i] + col2[i];
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}

		/// <summary>
		/// The float cast changes nothing, since char + float is already float.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, float[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; float v2 = check2 ? _nops[1].NullValue.SingleValue : (float)0;
				float v = _nop.NullValue.SingleValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (float)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (float)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The float sum converts to decimal. That conversion throws OverflowException if the sum
		/// is NaN or infinite.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; float v2 = check2 ? _nops[1].NullValue.SingleValue : (float)0;
				decimal v = _nop.NullValue.DecimalValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// In this group, except when the result is decimal, the decimal input is first converted to
		/// char, so the sum is done in int on whole numbers only.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
		{
			// 'A' (65) plus 2.9m: 2.9m truncates to char 2, so 67 is stored. A col2 value whose
			// truncated whole part lies outside 0..65535 makes the (char) conversion throw
			// OverflowException.
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				// Decimal equality ignores scale, so a sentinel of 1m also matches a cell holding
				// 1.00m.
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; decimal v2 = check2 ? _nops[1].NullValue.DecimalValue : (decimal)0;
				long v = _nop.NullValue.Int64Value;
				for (int i = 0; i < count && !_overflow; i++)
				{
					// Only the chosen branch of ?: runs, so a row matching a sentinel skips the
					// (char) conversion entirely.
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (long)(col1[i] + (char)col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					// Here every cell goes through the (char) conversion, including cells that
					// hold a sentinel value.
					res[i] = (long)(col1[i] + (char)col2[i]);
				}
			}
		}

		/// <summary>
		/// char + char is already int, so the outer cast does nothing. The largest possible sum is
		/// 65535 + 65535 = 131070.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; decimal v2 = check2 ? _nops[1].NullValue.DecimalValue : (decimal)0;
				int v = _nop.NullValue.Int32Value;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (int)(col1[i] + (char)col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (int)(col1[i] + (char)col2[i]);
				}
			}
		}

		/// <summary>
		/// Sums above 32767, such as 'A' plus 40000m, do not fit short. The outcome then depends on
		/// whether the narrowing runs in a checked or unchecked context.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; decimal v2 = check2 ? _nops[1].NullValue.DecimalValue : (decimal)0;
				short v = _nop.NullValue.Int16Value;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (short)(col1[i] + (char)col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (short)(col1[i] + (char)col2[i]);
				}
			}
		}

		/// <summary>
		/// Sums must stay within 0..127 to fit sbyte unchanged, since both operands are
		/// non-negative after the char conversion.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; decimal v2 = check2 ? _nops[1].NullValue.DecimalValue : (decimal)0;
				sbyte v = _nop.NullValue.SByteValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (sbyte)(col1[i] + (char)col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (sbyte)(col1[i] + (char)col2[i]);
				}
			}
		}

		/// <summary>
		/// Sums in 0..255 fit byte unchanged: 'A' plus 190m stores 255.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; decimal v2 = check2 ? _nops[1].NullValue.DecimalValue : (decimal)0;
				byte v = _nop.NullValue.ByteValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (byte)(col1[i] + (char)col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (byte)(col1[i] + (char)col2[i]);
				}
			}
		}

		/// <summary>
		/// The int sum can reach 131070, past char's 65535 limit, and is then narrowed by the
		/// (char) cast.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; decimal v2 = check2 ? _nops[1].NullValue.DecimalValue : (decimal)0;
				char v = _nop.NullValue.CharValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (char)(col1[i] + (char)col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (char)(col1[i] + (char)col2[i]);
				}
			}
		}

		/// <summary>
		/// The int sum widens implicitly to double, so the stored value is always a whole number:
		/// 'A' plus 2.9m stores 67.0.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; decimal v2 = check2 ? _nops[1].NullValue.DecimalValue : (decimal)0;
				double v = _nop.NullValue.DoubleValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: col1[i] + (char)col2[i];
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = col1[i] + (char)col2[i];
				}
			}
		}

		/// <summary>
		/// The implicit int-to-float conversion is exact here, because every sum is at most 131070,
		/// below 2^24.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; decimal v2 = check2 ? _nops[1].NullValue.DecimalValue : (decimal)0;
				float v = _nop.NullValue.SingleValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: col1[i] + (char)col2[i];
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = col1[i] + (char)col2[i];
				}
			}
		}

		internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				// Unlike the rest of the group, no conversion of col2 precedes the sentinel test
				// or the sum here.
				char v1 = check1 ? _nops[0].NullValue.CharValue : (char)0; decimal v2 = check2 ? _nops[1].NullValue.DecimalValue : (decimal)0;
				decimal v = _nop.NullValue.DecimalValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					// col1 converts to decimal implicitly, so the fraction and sign of col2 are
					// kept: 'A' (65) plus 2.5m gives 67.5.
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					// The (decimal) cast changes nothing. Decimal addition throws
					// OverflowException if the sum exceeds decimal's range, in either context.
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// From here the left column is double and the right long. The long is converted to double
		/// before adding, so longs beyond 2^53 can lose low bits. 1.5 plus 10 is 11.5, stored as 11
		/// after truncation.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, long[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				// The long sentinel is compared exactly against the original long cell, before any
				// conversion to double. Matching is therefore exact even for very large values.
				double v1 = check1 ? _nops[0].NullValue.DoubleValue : (double)0; long v2 = check2 ? _nops[1].NullValue.Int64Value : (long)0;
				long v = _nop.NullValue.Int64Value;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (long)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (long)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Same double sum as the long overload, truncated into int: -1.5 plus 0 stores -1.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, int[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				double v1 = check1 ? _nops[0].NullValue.DoubleValue : (double)0; long v2 = check2 ? _nops[1].NullValue.Int64Value : (long)0;
				int v = _nop.NullValue.Int32Value;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (int)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (int)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Same double sum, truncated into short. Sums outside -32768..32767 fall under the
		/// context-dependent conversion rules.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, short[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				double v1 = check1 ? _nops[0].NullValue.DoubleValue : (double)0; long v2 = check2 ? _nops[1].NullValue.Int64Value : (long)0;
				short v = _nop.NullValue.Int16Value;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (short)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Same double sum, truncated into sbyte: 0.5 plus 100 is 100.5, stored as 100.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				double v1 = check1 ? _nops[0].NullValue.DoubleValue : (double)0; long v2 = check2 ? _nops[1].NullValue.Int64Value : (long)0;
				sbyte v = _nop.NullValue.SByteValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (sbyte)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Same double sum, truncated into byte: 254.9 plus 1 is 255.9, stored as 255.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, byte[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				double v1 = check1 ? _nops[0].NullValue.DoubleValue : (double)0; long v2 = check2 ? _nops[1].NullValue.Int64Value : (long)0;
				byte v = _nop.NullValue.ByteValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The truncated sum is stored as a code unit: 64.7 plus 1 is 65.7, stored as 65, which is
		/// 'A'.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, char[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				double v1 = check1 ? _nops[0].NullValue.DoubleValue : (double)0; long v2 = check2 ? _nops[1].NullValue.Int64Value : (long)0;
				char v = _nop.NullValue.CharValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: (char)(col1[i] + col2[i]);
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// No cast is needed and the fraction survives: 2.25 plus 3 gives 5.25. A long such as 2^53
		/// + 1 becomes 2^53 when widened for the sum.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, double[] res, int count)
		{
			if (_checked)
			{
				bool check1 = _nops[0].AllowNull; bool check2 = _nops[1].AllowNull;
				double v1 = check1 ? _nops[0].NullValue.DoubleValue : (double)0; long v2 = check2 ? _nops[1].NullValue.Int64Value : (long)0;
				double v = _nop.NullValue.DoubleValue;
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = (check1 && v1 == col1[i] || check2 && v2 == col2[i])
						? v
						: col1[i] + col2[i];
				}
			}
			else
			{
				// avoid null-check overhead - faster processing is possible
				for (int i = 0; i < count && !_overflow; i++)
				{
					res[i] = col1[i] + col2[i];
				}
			}
		}
	}
}
