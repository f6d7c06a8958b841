/*
 * Divides a double column element by element by an integer column (long, int, short, sbyte or
 * byte) and writes the quotients to a result column of another numeric type or char, with one
 * Divide overload per type combination. Every overload converts the divisor to double, divides in
 * double arithmetic, and then converts the quotient to the result element type, so integer targets
 * get it truncated toward zero. When checkNulls is set, any row whose left or right value equals
 * that input field's null sentinel gets the null value of fld instead of a quotient; otherwise
 * every row is divided. Each loop covers indices 0 to count-1 and stops early once hasError is
 * true.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Its Divide overrides share one shape: read both inputs' AllowNull flags and null sentinels,
	/// plus fld's null value, once before the loop, then fill res row by row; col1, col2 and res
	/// must each hold at least count elements.
	/// </summary>
	internal class DivBinary : BinaryOperation
	{
		/// <summary>
		/// For a double result the quotient is stored unrounded, e.g. 7.5 / 2L gives 3.75. Because
		/// the long divisor becomes a double first, a zero divisor produces Infinity or NaN rather
		/// than an exception.
		/// </summary>
		internal override void Divide(double[] col1, long[] col2, double[] res, int count)
		{
			// The null-aware branch runs only when checkNulls is set, so rows are tested against
			// sentinels only in that mode.
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				// When a field does not allow nulls its sentinel is left at 0, but the row test
				// short-circuits on !allowNulls, so that 0 is never compared and a real zero is
				// still divided.
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				long longVal = ((allowNulls2) ? this.fields[1].NullValue.Int64Value : 0);
				// Written for every row where either operand is null; it comes from the output
				// field fld, so the result's null marker can differ from the inputs' markers.
				double doubleVal2 = this.fld.NullValue.DoubleValue;
				int i;
				// hasError is tested before each row, so once it is true no further rows are
				// written and the method returns with the remaining res entries unchanged.
				for (i = 0; i < count && !hasError; i++)
				{
					// A row is divided only if each operand either belongs to a field without
					// nulls or differs from its field's sentinel; a single null operand is enough
					// to make the result null.
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != longVal))
					{
						res[i] = (double)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = doubleVal2;
				}
				// Returning here keeps the plain loop below from running and overwriting the null
				// results just written.
				return;
			}
			// Without null checking every row is divided, including rows holding sentinel values,
			// which are then treated as ordinary numbers.
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (double)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For a float result the division is still done in double and only the quotient is
		/// narrowed, so 1.0 / 3L is rounded once, to the float 0.33333334.
		/// </summary>
		internal override void Divide(double[] col1, long[] col2, float[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				long longVal = ((allowNulls2) ? this.fields[1].NullValue.Int64Value : 0);
				float floatVal = this.fld.NullValue.SingleValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != longVal))
					{
						res[i] = (float)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = floatVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (float)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For a decimal result the double quotient goes through the explicit double-to-decimal
		/// conversion, which throws OverflowException for NaN, Infinity or magnitudes beyond
		/// decimal's range, so a zero divisor on a row that is divided raises an exception rather
		/// than storing a value.
		/// </summary>
		internal override void Divide(double[] col1, long[] col2, decimal[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				long longVal = ((allowNulls2) ? this.fields[1].NullValue.Int64Value : 0);
				decimal decimalVal = this.fld.NullValue.DecimalValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != longVal))
					{
						res[i] = (decimal)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = decimalVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (decimal)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For a long result from an int divisor the double quotient is truncated toward zero, e.g.
		/// -7.9 / 2 = -3.95 stores -3, not -4.
		/// </summary>
		internal override void Divide(double[] col1, int[] col2, long[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				// The int sentinel of the divisor field is read as Int32Value to match col2's
				// element type, so the comparison in the loop needs no conversion.
				int intVal = ((allowNulls2) ? this.fields[1].NullValue.Int32Value : 0);
				long longVal = this.fld.NullValue.Int64Value;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != intVal))
					{
						res[i] = (long)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = longVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (long)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For an int result the quotient is truncated, e.g. 10.0 / 4 = 2.5 stores 2; the int
		/// divisor is converted to double before dividing, so integer division never happens.
		/// </summary>
		internal override void Divide(double[] col1, int[] col2, int[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				int intVal = ((allowNulls2) ? this.fields[1].NullValue.Int32Value : 0);
				// fld's null value is read as Int32Value because res holds ints; it is written
				// unchanged whenever a row is null.
				int intVal2 = this.fld.NullValue.Int32Value;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != intVal))
					{
						res[i] = (int)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = intVal2;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (int)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For a short result the quotient is converted straight to short, so it keeps its value
		/// only within short's range; 500.0 / 2 = 250 stores 250 and 9.9 / 2 = 4.95 stores 4.
		/// </summary>
		internal override void Divide(double[] col1, int[] col2, short[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				int intVal = ((allowNulls2) ? this.fields[1].NullValue.Int32Value : 0);
				short shortVal = this.fld.NullValue.Int16Value;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != intVal))
					{
						res[i] = (short)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = shortVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (short)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For an sbyte result only quotients from -128 to 127 keep their value; -300.0 / 3 = -100
		/// stores -100 after truncation.
		/// </summary>
		internal override void Divide(double[] col1, int[] col2, sbyte[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				int intVal = ((allowNulls2) ? this.fields[1].NullValue.Int32Value : 0);
				sbyte sbyteVal = this.fld.NullValue.SByteValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != intVal))
					{
						res[i] = (sbyte)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = sbyteVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (sbyte)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For a byte result the truncated quotient is stored as an unsigned 8-bit value, e.g. 6.9
		/// / 3 = 2.3 stores 2.
		/// </summary>
		internal override void Divide(double[] col1, int[] col2, byte[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				int intVal = ((allowNulls2) ? this.fields[1].NullValue.Int32Value : 0);
				byte byteVal = this.fld.NullValue.ByteValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != intVal))
					{
						res[i] = (byte)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = byteVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (byte)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For a char result the quotient is truncated to ushort and that 16-bit value becomes the
		/// character code, e.g. 130.0 / 2 = 65 stores 'A'.
		/// </summary>
		internal override void Divide(double[] col1, int[] col2, char[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				int intVal = ((allowNulls2) ? this.fields[1].NullValue.Int32Value : 0);
				char charVal = this.fld.NullValue.CharValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != intVal))
					{
						// The detour through ushort is needed because C# has no direct conversion
						// step that reads a double as a character code; the ushort holds the code
						// unit.
						res[i] = (char)(ushort)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = charVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (char)(ushort)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For a double result from an int divisor no final cast is needed, since the quotient is
		/// already a double; 1.0 / 8 = 0.125 is stored exactly.
		/// </summary>
		internal override void Divide(double[] col1, int[] col2, double[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				int intVal = ((allowNulls2) ? this.fields[1].NullValue.Int32Value : 0);
				double doubleVal2 = this.fld.NullValue.DoubleValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != intVal))
					{
						// Unlike the narrowing overloads, the quotient here is assigned as is, so
						// Infinity or NaN from a zero divisor is stored in res.
						res[i] = col1[i] / (double)col2[i];
						continue;
					}
					res[i] = doubleVal2;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = col1[j] / (double)col2[j];
			}
		}

		/// <summary>
		/// For a float result from an int divisor the quotient is computed in double and then
		/// rounded to float, so large int divisors lose no precision before the division.
		/// </summary>
		internal override void Divide(double[] col1, int[] col2, float[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				int intVal = ((allowNulls2) ? this.fields[1].NullValue.Int32Value : 0);
				float floatVal = this.fld.NullValue.SingleValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != intVal))
					{
						res[i] = (float)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = floatVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (float)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For a decimal result from an int divisor, a row with divisor 0 that is not null makes
		/// the decimal conversion throw, since the double quotient is Infinity or NaN.
		/// </summary>
		internal override void Divide(double[] col1, int[] col2, decimal[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				int intVal = ((allowNulls2) ? this.fields[1].NullValue.Int32Value : 0);
				decimal decimalVal = this.fld.NullValue.DecimalValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != intVal))
					{
						res[i] = (decimal)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = decimalVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (decimal)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// From here on the divisor is short; for a long result the quotient is truncated toward
		/// zero, e.g. 100.0 / (short)-3 = -33.33 stores -33.
		/// </summary>
		internal override void Divide(double[] col1, short[] col2, long[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				// The conditional lists the non-null case first but gives the same outcome as in
				// the other overloads: 0 when the divisor field disallows nulls, else its Int16
				// sentinel.
				short shortVal = ((!allowNulls2) ? ((short)0) : this.fields[1].NullValue.Int16Value);
				long longVal = this.fld.NullValue.Int64Value;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					// Both sides of col2[i] != shortVal are short and are promoted to int for the
					// comparison, which gives the same answer as comparing the shorts directly.
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != shortVal))
					{
						res[i] = (long)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = longVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (long)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For an int result from a short divisor: 32767.0 / 2 = 16383.5 stores 16383.
		/// </summary>
		internal override void Divide(double[] col1, short[] col2, int[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				short shortVal = ((!allowNulls2) ? ((short)0) : this.fields[1].NullValue.Int16Value);
				int intVal = this.fld.NullValue.Int32Value;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != shortVal))
					{
						res[i] = (int)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = intVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (int)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For a short result from a short divisor the quotient is divided in double, not in 16-bit
		/// arithmetic, before truncation; 5.0 / (short)2 = 2.5 stores 2.
		/// </summary>
		internal override void Divide(double[] col1, short[] col2, short[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				short shortVal = ((!allowNulls2) ? ((short)0) : this.fields[1].NullValue.Int16Value);
				short shortVal2 = this.fld.NullValue.Int16Value;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != shortVal))
					{
						res[i] = (short)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = shortVal2;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (short)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For an sbyte result from a short divisor: a double dividend of 254 divided by 2 gives
		/// 127, the largest value sbyte keeps.
		/// </summary>
		internal override void Divide(double[] col1, short[] col2, sbyte[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				short shortVal = ((!allowNulls2) ? ((short)0) : this.fields[1].NullValue.Int16Value);
				sbyte sbyteVal = this.fld.NullValue.SByteValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != shortVal))
					{
						res[i] = (sbyte)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = sbyteVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (sbyte)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For a byte result from a short divisor: 255.9 / 1 = 255.9 truncates to 255, the top of
		/// byte's range.
		/// </summary>
		internal override void Divide(double[] col1, short[] col2, byte[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				short shortVal = ((!allowNulls2) ? ((short)0) : this.fields[1].NullValue.Int16Value);
				byte byteVal = this.fld.NullValue.ByteValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != shortVal))
					{
						res[i] = (byte)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = byteVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (byte)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For a char result from a short divisor the truncated ushort code becomes the character,
		/// e.g. 194.0 / 2 = 97 stores 'a'.
		/// </summary>
		internal override void Divide(double[] col1, short[] col2, char[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				short shortVal = ((!allowNulls2) ? ((short)0) : this.fields[1].NullValue.Int16Value);
				char charVal = this.fld.NullValue.CharValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != shortVal))
					{
						res[i] = (char)(ushort)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = charVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (char)(ushort)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For a double result from a short divisor the quotient is stored without rounding, e.g.
		/// 3.0 / (short)4 = 0.75.
		/// </summary>
		internal override void Divide(double[] col1, short[] col2, double[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				short shortVal = ((!allowNulls2) ? ((short)0) : this.fields[1].NullValue.Int16Value);
				double doubleVal2 = this.fld.NullValue.DoubleValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != shortVal))
					{
						res[i] = col1[i] / (double)col2[i];
						continue;
					}
					res[i] = doubleVal2;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = col1[j] / (double)col2[j];
			}
		}

		/// <summary>
		/// For a float result from a short divisor the value is narrowed only after the double
		/// division.
		/// </summary>
		internal override void Divide(double[] col1, short[] col2, float[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				short shortVal = ((!allowNulls2) ? ((short)0) : this.fields[1].NullValue.Int16Value);
				float floatVal = this.fld.NullValue.SingleValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != shortVal))
					{
						res[i] = (float)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = floatVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (float)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For a decimal result from a short divisor the double quotient is converted to decimal,
		/// so it carries the double's rounding, e.g. 1.0 / 3 becomes a decimal near
		/// 0.333333333333333.
		/// </summary>
		internal override void Divide(double[] col1, short[] col2, decimal[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				short shortVal = ((!allowNulls2) ? ((short)0) : this.fields[1].NullValue.Int16Value);
				decimal decimalVal = this.fld.NullValue.DecimalValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != shortVal))
					{
						res[i] = (decimal)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = decimalVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (decimal)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// From here on the divisor is sbyte, widened through short to double before dividing; for
		/// a long result, 10.0 / (sbyte)-4 = -2.5 stores -2.
		/// </summary>
		internal override void Divide(double[] col1, sbyte[] col2, long[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				// The sbyte sentinel is compared directly with each col2 element, so only an exact
				// byte-sized match marks the row null.
				sbyte sbyteVal = ((!allowNulls2) ? ((sbyte)0) : this.fields[1].NullValue.SByteValue);
				long longVal = this.fld.NullValue.Int64Value;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != sbyteVal))
					{
						// Converting the sbyte through short keeps its sign, so (sbyte)-4 becomes
						// -4.0 and the quotient's sign is correct.
						res[i] = (long)(col1[i] / (double)(short)col2[i]);
						continue;
					}
					res[i] = longVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (long)(col1[j] / (double)(short)col2[j]);
			}
		}

		/// <summary>
		/// For an int result from an sbyte divisor: 1000.0 / (sbyte)8 = 125 stores 125.
		/// </summary>
		internal override void Divide(double[] col1, sbyte[] col2, int[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				sbyte sbyteVal = ((!allowNulls2) ? ((sbyte)0) : this.fields[1].NullValue.SByteValue);
				int intVal = this.fld.NullValue.Int32Value;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != sbyteVal))
					{
						res[i] = (int)(col1[i] / (double)(short)col2[i]);
						continue;
					}
					res[i] = intVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (int)(col1[j] / (double)(short)col2[j]);
			}
		}

		/// <summary>
		/// For a short result from an sbyte divisor: 1000.5 / (sbyte)-2 = -500.25 stores -500.
		/// </summary>
		internal override void Divide(double[] col1, sbyte[] col2, short[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				sbyte sbyteVal = ((!allowNulls2) ? ((sbyte)0) : this.fields[1].NullValue.SByteValue);
				short shortVal = this.fld.NullValue.Int16Value;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != sbyteVal))
					{
						res[i] = (short)(col1[i] / (double)(short)col2[i]);
						continue;
					}
					res[i] = shortVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (short)(col1[j] / (double)(short)col2[j]);
			}
		}

		/// <summary>
		/// For an sbyte result from an sbyte divisor: 127.0 / (sbyte)-1 = -127 stores -127.
		/// </summary>
		internal override void Divide(double[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				sbyte sbyteVal = ((!allowNulls2) ? ((sbyte)0) : this.fields[1].NullValue.SByteValue);
				sbyte sbyteVal2 = this.fld.NullValue.SByteValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != sbyteVal))
					{
						res[i] = (sbyte)(col1[i] / (double)(short)col2[i]);
						continue;
					}
					res[i] = sbyteVal2;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (sbyte)(col1[j] / (double)(short)col2[j]);
			}
		}

		/// <summary>
		/// For a byte result from an sbyte divisor: -20.0 / (sbyte)-4 = 5 stores 5, since two
		/// negatives give a positive quotient.
		/// </summary>
		internal override void Divide(double[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				sbyte sbyteVal = ((!allowNulls2) ? ((sbyte)0) : this.fields[1].NullValue.SByteValue);
				byte byteVal = this.fld.NullValue.ByteValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != sbyteVal))
					{
						res[i] = (byte)(col1[i] / (double)(short)col2[i]);
						continue;
					}
					res[i] = byteVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (byte)(col1[j] / (double)(short)col2[j]);
			}
		}

		/// <summary>
		/// For a char result from an sbyte divisor the code unit comes from the truncated ushort;
		/// 99.0 / (sbyte)1 = 99 stores 'c'.
		/// </summary>
		internal override void Divide(double[] col1, sbyte[] col2, char[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				sbyte sbyteVal = ((!allowNulls2) ? ((sbyte)0) : this.fields[1].NullValue.SByteValue);
				char charVal = this.fld.NullValue.CharValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != sbyteVal))
					{
						res[i] = (char)(ushort)(col1[i] / (double)(short)col2[i]);
						continue;
					}
					res[i] = charVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (char)(ushort)(col1[j] / (double)(short)col2[j]);
			}
		}

		/// <summary>
		/// For a double result from an sbyte divisor: 1.0 / (sbyte)-8 = -0.125 is stored exactly.
		/// </summary>
		internal override void Divide(double[] col1, sbyte[] col2, double[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				sbyte sbyteVal = ((!allowNulls2) ? ((sbyte)0) : this.fields[1].NullValue.SByteValue);
				double doubleVal2 = this.fld.NullValue.DoubleValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != sbyteVal))
					{
						res[i] = col1[i] / (double)(short)col2[i];
						continue;
					}
					res[i] = doubleVal2;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = col1[j] / (double)(short)col2[j];
			}
		}

		/// <summary>
		/// For a float result from an sbyte divisor: -1.0 / (sbyte)3 is rounded once, to the float
		/// -0.33333334.
		/// </summary>
		internal override void Divide(double[] col1, sbyte[] col2, float[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				sbyte sbyteVal = ((!allowNulls2) ? ((sbyte)0) : this.fields[1].NullValue.SByteValue);
				float floatVal = this.fld.NullValue.SingleValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != sbyteVal))
					{
						res[i] = (float)(col1[i] / (double)(short)col2[i]);
						continue;
					}
					res[i] = floatVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (float)(col1[j] / (double)(short)col2[j]);
			}
		}

		/// <summary>
		/// For a decimal result from an sbyte divisor: 2.5 / (sbyte)2 = 1.25 converts exactly to
		/// decimal 1.25.
		/// </summary>
		internal override void Divide(double[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				sbyte sbyteVal = ((!allowNulls2) ? ((sbyte)0) : this.fields[1].NullValue.SByteValue);
				decimal decimalVal = this.fld.NullValue.DecimalValue;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != sbyteVal))
					{
						res[i] = (decimal)(col1[i] / (double)(short)col2[i]);
						continue;
					}
					res[i] = decimalVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (decimal)(col1[j] / (double)(short)col2[j]);
			}
		}

		/// <summary>
		/// From here on the divisor is byte, which converts to double directly because it is always
		/// 0 to 255; for a long result, 1000.0 / 255 = 3.92 stores 3.
		/// </summary>
		internal override void Divide(double[] col1, byte[] col2, long[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				// The byte sentinel is 0 when the divisor field disallows nulls; that 0 is never
				// compared, because !allowNulls2 short-circuits the row test.
				byte byteVal = ((!allowNulls2) ? ((byte)0) : this.fields[1].NullValue.ByteValue);
				long longVal = this.fld.NullValue.Int64Value;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != byteVal))
					{
						res[i] = (long)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = longVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (long)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For an int result from a byte divisor: 1.0E9 / (byte)200 = 5000000 stores 5000000.
		/// </summary>
		internal override void Divide(double[] col1, byte[] col2, int[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				byte byteVal = ((!allowNulls2) ? ((byte)0) : this.fields[1].NullValue.ByteValue);
				int intVal = this.fld.NullValue.Int32Value;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != byteVal))
					{
						res[i] = (int)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = intVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (int)(col1[j] / (double)col2[j]);
			}
		}

		/// <summary>
		/// For a short result from a byte divisor: 65.0 / (byte)2 = 32.5 stores 32; a null row gets
		/// fld's Int16 null value.
		/// </summary>
		internal override void Divide(double[] col1, byte[] col2, short[] res, int count)
		{
			if (checkNulls)
			{
				bool allowNulls = this.fields[0].AllowNull;
				bool allowNulls2 = this.fields[1].AllowNull;
				double doubleVal = ((allowNulls) ? this.fields[0].NullValue.DoubleValue : 0.0);
				byte byteVal = ((!allowNulls2) ? ((byte)0) : this.fields[1].NullValue.ByteValue);
				short shortVal = this.fld.NullValue.Int16Value;
				int i;
				for (i = 0; i < count && !hasError; i++)
				{
					// Each row is tested against both sentinels before dividing, so a null divisor
					// never reaches the division.
					if ((!allowNulls || col1[i] != doubleVal) && (!allowNulls2 || col2[i] != byteVal))
					{
						res[i] = (short)(col1[i] / (double)col2[i]);
						continue;
					}
					res[i] = shortVal;
				}
				return;
			}
			for (int j = 0; j < count && !hasError; j++)
			{
				res[j] = (short)(col1[j] / (double)col2[j]);
			}
		}
	}
}
