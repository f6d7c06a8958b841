/*
 * Subtracts one column array from another element by element, writing col1[i] - col2[i] into a
 * result array of the requested element type, for byte minus float, byte minus decimal, char minus
 * long, char minus int and char minus short operands. Each overload overrides an Op from
 * BinaryOperation and is picked by the static types of the three arrays passed in. Every overload
 * has the same two paths: when the operation allows nulls, a row whose operand equals its column's
 * null sentinel gets the result column's sentinel instead of a difference; otherwise every row is
 * subtracted. Both paths poll the inherited _cancelled flag on each row, so cancellation can stop
 * a call partway through.
 */
using System.Reflection;

namespace C1.DataEngine
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class SubtractBinary :BinaryOperation
	{
		/// <summary>
		/// The byte is promoted to float and the subtraction runs in float; the cast to short then
		/// truncates toward zero, so 10 - 2.5 = 7.5 stores 7 and 3 - 5.5 = -2.5 stores -2.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, short[] res, int count)
		{
			// With _allowNull false no sentinel is consulted at all, so a value that happens to
			// equal a column's NullValue is subtracted like any other.
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				// When a column does not allow nulls its placeholder of 0 is never compared,
				// because the b0 or b1 test short-circuits first; a real 0 in that column is
				// therefore never treated as null.
				byte val0 = b0 ? this._columns[0].NullValue.byteValue : (byte)0;
				float val1 = b1 ? this._columns[1].NullValue.floatValue : 0;
				short resultNull = this._resultColumn.NullValue.shortValue;
				// Rows past count are not touched, and if _cancelled becomes true the loop stops
				// and the rest of res keeps whatever it held before; a count of 0 writes nothing,
				// and arrays shorter than count raise IndexOutOfRangeException.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A null in either operand makes the row null: if col1[i] equals val0, res[i]
					// becomes resultNull whatever col2[i] holds. The test runs before the
					// subtraction, so sentinel values never enter the arithmetic.
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				// Same arithmetic and cast as the null-aware path, applied to every row.
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Float difference truncated toward zero into sbyte; for differences inside -128..127, 10
		/// - 2.5 = 7.5 stores 7.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				byte val0 = b0 ? this._columns[0].NullValue.byteValue : (byte)0;
				float val1 = b1 ? this._columns[1].NullValue.floatValue : 0;
				sbyte resultNull = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Float difference truncated toward zero into byte; for differences inside 0..255, 200 -
		/// 0.9 = 199.1 stores 199.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				byte val0 = b0 ? this._columns[0].NullValue.byteValue : (byte)0;
				float val1 = b1 ? this._columns[1].NullValue.floatValue : 0;
				byte resultNull = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Float difference truncated toward zero and stored as a UTF-16 code unit; for differences
		/// inside 0..65535, 70 - 5.5 = 64.5 stores 64, the character '@'.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				byte val0 = b0 ? this._columns[0].NullValue.byteValue : (byte)0;
				float val1 = b1 ? this._columns[1].NullValue.floatValue : 0;
				char resultNull = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The difference is computed in float and then widened to double, so the stored value
		/// carries float precision: 10 - 2.5 stores exactly 7.5, while a col2 of 0.1f brings its
		/// float rounding into the double.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				byte val0 = b0 ? this._columns[0].NullValue.byteValue : (byte)0;
				float val1 = b1 ? this._columns[1].NullValue.floatValue : 0;
				double resultNull = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Byte minus float is already float, so the cast leaves the value unchanged and fractions
		/// are kept.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				byte val0 = b0 ? this._columns[0].NullValue.byteValue : (byte)0;
				float val1 = b1 ? this._columns[1].NullValue.floatValue : 0;
				float resultNull = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The float difference is converted to decimal, so 10 - 2.5 stores 7.5m; a difference that
		/// is NaN or infinite throws OverflowException, since float-to-decimal conversion rejects
		/// those values.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				byte val0 = b0 ? this._columns[0].NullValue.byteValue : (byte)0;
				float val1 = b1 ? this._columns[1].NullValue.floatValue : 0;
				decimal resultNull = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Each decimal operand is converted to byte before subtracting, which drops its fraction:
		/// 10 - 2.7m becomes 10 - 2 = 8. A decimal outside 0..255, such as -1m or 300m, throws
		/// OverflowException, because decimal-to-integer conversions are always checked; the int
		/// difference is then widened to long.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				byte val0 = b0 ? this._columns[0].NullValue.byteValue : (byte)0;
				// Decimal equality is numeric, so a cell holding 5.00m matches a sentinel of 5m.
				decimal val1 = b1 ? this._columns[1].NullValue.decimalValue : 0;
				long resultNull = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Sentinel rows are caught before the byte conversion runs, so a decimal
					// sentinel outside 0..255 never reaches it.
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = col1[i] - (byte)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] - (byte)col2[i];
			}
		}

		/// <summary>
		/// Both operands are bytes by the time they are subtracted, so the int difference lies in
		/// -255..255 and is always exact: 3 - 5m stores -2.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				byte val0 = b0 ? this._columns[0].NullValue.byteValue : (byte)0;
				decimal val1 = b1 ? this._columns[1].NullValue.decimalValue : 0;
				int resultNull = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = col1[i] - (byte)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] - (byte)col2[i];
			}
		}

		/// <summary>
		/// The difference range -255..255 fits in short, so the cast never changes the value.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				byte val0 = b0 ? this._columns[0].NullValue.byteValue : (byte)0;
				decimal val1 = b1 ? this._columns[1].NullValue.decimalValue : 0;
				short resultNull = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (short)(col1[i] - (byte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] - (byte)col2[i]);
			}
		}

		/// <summary>
		/// Differences inside -128..127 are stored exactly; outside that range the narrowing keeps
		/// the low eight bits under unchecked arithmetic, so 200 - 0m = 200 stores -56.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				byte val0 = b0 ? this._columns[0].NullValue.byteValue : (byte)0;
				decimal val1 = b1 ? this._columns[1].NullValue.decimalValue : 0;
				sbyte resultNull = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (sbyte)(col1[i] - (byte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] - (byte)col2[i]);
			}
		}

		/// <summary>
		/// Under unchecked arithmetic a negative difference wraps into 0..255: 3 - 5m = -2 stores
		/// 254.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				byte val0 = b0 ? this._columns[0].NullValue.byteValue : (byte)0;
				decimal val1 = b1 ? this._columns[1].NullValue.decimalValue : 0;
				byte resultNull = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (byte)(col1[i] - (byte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] - (byte)col2[i]);
			}
		}

		/// <summary>
		/// Under unchecked arithmetic a negative difference wraps into the char range: 3 - 5m = -2
		/// stores code unit 65534.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				byte val0 = b0 ? this._columns[0].NullValue.byteValue : (byte)0;
				decimal val1 = b1 ? this._columns[1].NullValue.decimalValue : 0;
				char resultNull = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (char)(col1[i] - (byte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] - (byte)col2[i]);
			}
		}

		/// <summary>
		/// The int difference widens to double exactly, but col2's fraction was already dropped by
		/// the byte conversion, so 10 - 2.7m stores 8.0.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				byte val0 = b0 ? this._columns[0].NullValue.byteValue : (byte)0;
				decimal val1 = b1 ? this._columns[1].NullValue.decimalValue : 0;
				double resultNull = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (col1[i] - (byte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - (byte)col2[i]);
			}
		}

		/// <summary>
		/// The int difference, at most 255 in size, converts to float exactly; as in the double
		/// overload, 10 - 2.7m stores 8.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				byte val0 = b0 ? this._columns[0].NullValue.byteValue : (byte)0;
				decimal val1 = b1 ? this._columns[1].NullValue.decimalValue : 0;
				float resultNull = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (col1[i] - (byte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - (byte)col2[i]);
			}
		}

		/// <summary>
		/// The subtraction runs in decimal, so fractional and negative operands are kept. For
		/// example, 10 - 2.5 gives 7.5.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
		{
			// Here col1 is widened to decimal rather than col2 narrowed to byte, so no byte
			// conversion can throw; only a col2 within 255 of decimal.MinValue makes the decimal
			// subtraction throw OverflowException.
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				byte val0 = b0 ? this._columns[0].NullValue.byteValue : (byte)0;
				decimal val1 = b1 ? this._columns[1].NullValue.decimalValue : 0;
				decimal resultNull = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (decimal)col1[i] - col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)col1[i] - col2[i];
			}
		}
		/// <summary>
		/// The char's code unit is widened to long and subtracted in long arithmetic: 'A' (65)
		/// minus 100 stores -35.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				long val1 = b1 ? this._columns[1].NullValue.longValue : 0;
				long resultNull = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The long difference is narrowed to int, which keeps its value while it lies inside the
		/// int range: 'A' (65) minus 100 stores -35.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				long val1 = b1 ? this._columns[1].NullValue.longValue : 0;
				int resultNull = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Long difference narrowed to short; inside -32768..32767 the value is kept, so 'a' (97)
		/// minus 7 stores 90.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				long val1 = b1 ? this._columns[1].NullValue.longValue : 0;
				short resultNull = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Long difference narrowed to sbyte; inside -128..127 the value is kept, so 'A' (65) minus
		/// 65 stores 0.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				long val1 = b1 ? this._columns[1].NullValue.longValue : 0;
				sbyte resultNull = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Long difference narrowed to byte; inside 0..255 the value is kept, so 'z' (122) minus 2
		/// stores 120.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				long val1 = b1 ? this._columns[1].NullValue.longValue : 0;
				byte resultNull = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Long difference narrowed to a UTF-16 code unit; 'a' (97) minus 32 stores 'A' (65), which
		/// shifts letter case by subtraction.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				long val1 = b1 ? this._columns[1].NullValue.longValue : 0;
				char resultNull = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The long difference converts to double implicitly, exactly while its magnitude stays
		/// within 2^53.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				long val1 = b1 ? this._columns[1].NullValue.longValue : 0;
				double resultNull = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The long difference converts to float implicitly, exactly only while its magnitude stays
		/// within 2^24; a difference of 16777217 is stored as 16777216.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				long val1 = b1 ? this._columns[1].NullValue.longValue : 0;
				float resultNull = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Every long value has an exact decimal counterpart, so the stored difference equals the
		/// long result.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				long val1 = b1 ? this._columns[1].NullValue.longValue : 0;
				decimal resultNull = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The subtraction runs in int and is only then widened, so the long result can hold no
		/// more than an int difference; 65 minus int.MinValue wraps in int under unchecked
		/// arithmetic before widening.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				int val1 = b1 ? this._columns[1].NullValue.intValue : 0;
				long resultNull = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Char is promoted to int and subtracted in int arithmetic, so 'A' (65) minus 100 stores
		/// -35.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				int val1 = b1 ? this._columns[1].NullValue.intValue : 0;
				int resultNull = this._resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Int difference narrowed to short; inside -32768..32767 the value is kept, so 'd' (100)
		/// minus 1 stores 99.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				int val1 = b1 ? this._columns[1].NullValue.intValue : 0;
				short resultNull = this._resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Int difference narrowed to sbyte; inside -128..127 the value is kept, so '0' (48) minus
		/// 48 stores 0, turning a digit character into its numeric value.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				int val1 = b1 ? this._columns[1].NullValue.intValue : 0;
				sbyte resultNull = this._resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Int difference narrowed to byte; inside 0..255 the value is kept, so '9' (57) minus 48
		/// stores 9.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				int val1 = b1 ? this._columns[1].NullValue.intValue : 0;
				byte resultNull = this._resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Int difference narrowed to a UTF-16 code unit; 'c' (99) minus 2 stores 'a' (97).
		/// </summary>
		internal override void Op(char[] col1, int[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				int val1 = b1 ? this._columns[1].NullValue.intValue : 0;
				char resultNull = this._resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Every int converts to double exactly, so the stored value equals the int difference.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				int val1 = b1 ? this._columns[1].NullValue.intValue : 0;
				double resultNull = this._resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The int difference converts to float exactly only while its magnitude stays within 2^24.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				int val1 = b1 ? this._columns[1].NullValue.intValue : 0;
				float resultNull = this._resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Every int has an exact decimal counterpart, so the stored value equals the int
		/// difference.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				int val1 = b1 ? this._columns[1].NullValue.intValue : 0;
				decimal resultNull = this._resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Char and short are both promoted to int, so the difference lies in -32767..98303; it
		/// always fits in int and widens to long unchanged, and 'A' (65) minus -5 stores 70.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool b0 = this._columns[0].AllowNull;
				bool b1 = this._columns[1].AllowNull;
				char val0 = b0 ? this._columns[0].NullValue.charValue : (char)0;
				// A column without nulls gets a short 0 placeholder, never compared because b1
				// short-circuits.
				short val1 = b1 ? this._columns[1].NullValue.shortValue : (short)0;
				long resultNull = this._resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((b0 && val0 == col1[i]) || (b1 && val1 == col2[i]))
						res[i] = resultNull;
					else
						res[i] = (col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++) res[i] = (col1[i] - col2[i]);
			}
		}
	}
}
