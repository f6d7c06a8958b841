/*
 * Divides one typed column array by another, row by row, into a result array. There is one Combine
 * overload for each mix of operand and result types: int divided by char, double, float or
 * decimal, and short divided by long. Each overload walks rows 0 to count-1 and checks the
 * inherited stopping flag before every row. When UseTable is true, it reads the null markers of
 * col[0], col[1] and the result Rt once, and any row whose operand equals its column's marker gets
 * the result marker instead of a quotient. The operand types decide the kind of division, which
 * sets truncation, rounding and divide-by-zero behavior, and the final cast sets how the quotient
 * narrows.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Each override is chosen by the exact element types of the two operand arrays and the result
	/// array, so the arrays passed in must match the column types the markers are read from.
	/// </summary>
	internal class DivBinary : BinaryArrayOperation
	{
		#region • internal & private methods

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, char[] col2, char[] res, int count)
		{
			// Both branches write res[0..count-1] and differ only in whether null markers are
			// honored; col1, col2 and res each need at least count elements or indexing throws,
			// and a count of zero or less writes nothing.
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				// When a column does not allow nulls its marker local stays 0, but it is never
				// compared because the && short-circuits first.
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				char null2 = hasNull2 ? col[1].NullValue.Char : (char)0;
				// The result marker is typed to match res, so a null row gets a value of the same
				// type as the quotients around it.
				char nulls = Rt.NullValue.Char;
				for (int i = 0; i < count; i++)
				{
					// The stop flag is tested before each row, so a stop leaves res from index i
					// onward as it was rather than filled with markers.
					if (stopping)
						return;
					// && binds tighter than ||, so this reads as (column 1 allows nulls and
					// matches) or (column 2 allows nulls and matches); a null row is never
					// divided, so a zero divisor on such a row cannot throw.
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// char widens to int and the division is integer, truncating toward zero, so 7
					// / (char)2 gives 3. A zero divisor throws DivideByZeroException, and without
					// checked arithmetic a negative quotient such as -3 wraps to 65533 when cast
					// to char.
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, char[] col2, double[] res, int count)
		{
			// The division is int by int and happens before the value is stored as double, so the
			// fraction is dropped first: 7 and 2 give 3.0, not 3.5.
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				char null2 = hasNull2 ? col[1].NullValue.Char : (char)0;
				double nulls = Rt.NullValue.Double;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// Because the arithmetic is integer, a zero char divisor throws
					// DivideByZeroException here, even though the result column is floating point.
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, char[] col2, float[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				char null2 = hasNull2 ? col[1].NullValue.Char : (char)0;
				// As in the double overload, the quotient is truncated first: 9 and 4 give 2,
				// stored as 2.0f.
				float nulls = Rt.NullValue.Float;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// The int quotient converts implicitly to float, which rounds quotients above
					// 2^24 in magnitude: 16777217 / (char)1 stores 16777216.
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, char[] col2, decimal[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				char null2 = hasNull2 ? col[1].NullValue.Char : (char)0;
				decimal nulls = Rt.NullValue.Decimal;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// The cast converts an already truncated int quotient, so -7 and 2 give -3m;
					// decimal holds every int exactly, so nothing is rounded after the division.
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, double[] col2, long[] res, int count)
		{
			// From here col2 is double, so col1 widens to double and the division is floating
			// point: 7 and 2.0 give 3.5, and the cast to long truncates toward zero to 3.
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				// The double marker is matched with exact ==, so NaN never matches any row,
				// because NaN is unequal to itself.
				double null2 = hasNull2 ? col[1].NullValue.Double : 0;
				long nulls = Rt.NullValue.Int64;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// A zero divisor does not throw in floating point; it gives infinity or NaN.
					// Converting those, or any quotient beyond the long range, gives an
					// unspecified value without checked arithmetic.
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, double[] col2, int[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				double null2 = hasNull2 ? col[1].NullValue.Double : 0;
				// The int marker goes into rows that match; other rows take the truncated double
				// quotient.
				int nulls = Rt.NullValue.Int32;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// A fractional divisor can push the quotient past the int range: 2000000000 /
					// 0.5 is 4e9, which does not fit the cast to int.
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, double[] col2, short[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				double null2 = hasNull2 ? col[1].NullValue.Double : 0;
				short nulls = Rt.NullValue.Int16;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// The value is truncated, then narrowed: 100000 / 2.0 is 50000.0, outside the
					// short range of -32768 to 32767, so the stored value is not 50000.
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, double[] col2, sbyte[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				double null2 = hasNull2 ? col[1].NullValue.Double : 0;
				sbyte nulls = Rt.NullValue.SByte;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// The sbyte range is -128 to 127: 255 / 2.0 is 127.5 and truncates to 127,
					// while 256 / 2.0 is 128 and falls outside it.
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, double[] col2, byte[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				double null2 = hasNull2 ? col[1].NullValue.Double : 0;
				byte nulls = Rt.NullValue.Byte;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// Negative quotients are outside byte's 0 to 255 range, so -5 / 1.0 is not
					// stored as -5, while 511 / 2.0 gives 255.5 and truncates to 255.
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, double[] col2, char[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				double null2 = hasNull2 ? col[1].NullValue.Double : 0;
				char nulls = Rt.NullValue.Char;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// The double passes through ushort before becoming a char code: 131 / 2.0 is
					// 65.5, truncated to 65, and stored as the char with code 65.
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (char)(ushort)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// Quotients below 0 or above 65535, and infinity from a zero divisor, lie
					// outside ushort and give an unspecified code without checked arithmetic.
					res[i] = (char)(ushort)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, double[] col2, double[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				double null2 = hasNull2 ? col[1].NullValue.Double : 0;
				double nulls = Rt.NullValue.Double;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// Every int converts to double exactly, so the only rounding is in the
					// division and the cast adds none; 1 / 3.0 stores 0.333… and 1 / 0.0 stores
					// positive infinity.
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, double[] col2, float[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				double null2 = hasNull2 ? col[1].NullValue.Double : 0;
				float nulls = Rt.NullValue.Float;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// The quotient is computed as double and then rounded to float; magnitudes
					// beyond the float range become infinity rather than throwing.
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, double[] col2, decimal[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				double null2 = hasNull2 ? col[1].NullValue.Double : 0;
				decimal nulls = Rt.NullValue.Decimal;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// Converting double to decimal throws OverflowException for NaN, infinity or
					// magnitudes beyond decimal's range, so a zero divisor surfaces as an
					// exception here, at the cast, not at the division.
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, float[] col2, long[] res, int count)
		{
			// col1 widens to float, which holds integers exactly only up to 2^24 in magnitude, so
			// 16777217 / 1f is already 16777216 before the cast to long.
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				float null2 = hasNull2 ? col[1].NullValue.Float : 0;
				long nulls = Rt.NullValue.Int64;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// Division by zero gives infinity or NaN, not an exception; without checked
					// arithmetic, converting those to long gives an unspecified value.
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, float[] col2, int[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				float null2 = hasNull2 ? col[1].NullValue.Float : 0;
				int nulls = Rt.NullValue.Int32;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// 7 / 2f gives 3.5f, and the cast truncates it to 3; a divisor such as 0.5f
					// doubles the magnitude and can leave the int range.
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, float[] col2, short[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				float null2 = hasNull2 ? col[1].NullValue.Float : 0;
				short nulls = Rt.NullValue.Int16;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// Values are truncated, then narrowed, with float precision: 70000 / 2f is
					// 35000, which is outside the short range.
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, float[] col2, sbyte[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				float null2 = hasNull2 ? col[1].NullValue.Float : 0;
				sbyte nulls = Rt.NullValue.SByte;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// -129 / 1f lies below sbyte's minimum of -128, so it has no faithful sbyte
					// value.
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, float[] col2, byte[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				float null2 = hasNull2 ? col[1].NullValue.Float : 0;
				byte nulls = Rt.NullValue.Byte;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// 300 / 1f exceeds byte's maximum of 255, and any negative quotient is below
					// its minimum of 0.
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, float[] col2, char[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				float null2 = hasNull2 ? col[1].NullValue.Float : 0;
				char nulls = Rt.NullValue.Char;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (char)(ushort)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// Char codes run from 0 to 65535 through the ushort step: 195 / 2f is 97.5,
					// truncated to 97, and stored as code 97.
					res[i] = (char)(ushort)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, float[] col2, double[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				float null2 = hasNull2 ? col[1].NullValue.Float : 0;
				double nulls = Rt.NullValue.Double;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// The division has float type and only widens to double afterwards, so 1 / 3f
					// keeps float precision, about 7 significant digits, not the full double
					// value.
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, float[] col2, float[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				float null2 = hasNull2 ? col[1].NullValue.Float : 0;
				float nulls = Rt.NullValue.Float;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// Float divided by float is already float, so the cast adds no rounding; a
					// zero divisor stores infinity or NaN.
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, float[] col2, decimal[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				float null2 = hasNull2 ? col[1].NullValue.Float : 0;
				decimal nulls = Rt.NullValue.Decimal;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// Converting float to decimal throws OverflowException for NaN, infinity or
					// out-of-range values, so a zero divisor throws at the cast.
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, decimal[] col2, long[] res, int count)
		{
			// From here col2 is decimal: col1 converts to decimal exactly and the division is
			// decimal, so 7 / 2m is 3.5m and a zero divisor throws DivideByZeroException.
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				decimal null2 = hasNull2 ? col[1].NullValue.Decimal : 0;
				long nulls = Rt.NullValue.Int64;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// Decimal to long truncates toward zero (3.5m gives 3) and throws
					// OverflowException when the quotient is out of range, in checked and
					// unchecked code alike.
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, decimal[] col2, int[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				decimal null2 = hasNull2 ? col[1].NullValue.Decimal : 0;
				int nulls = Rt.NullValue.Int32;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// 2000000000 / 0.5m is 4000000000m, beyond int, so the cast throws
					// OverflowException instead of wrapping.
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, decimal[] col2, short[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				decimal null2 = hasNull2 ? col[1].NullValue.Decimal : 0;
				short nulls = Rt.NullValue.Int16;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// 40000 / 1m is outside the short range, and the decimal conversion throws
					// OverflowException rather than storing a wrapped value.
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				decimal null2 = hasNull2 ? col[1].NullValue.Decimal : 0;
				sbyte nulls = Rt.NullValue.SByte;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// Any quotient outside -128 to 127 throws OverflowException at the cast;
					// 127.9m truncates to 127.
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, decimal[] col2, byte[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				decimal null2 = hasNull2 ? col[1].NullValue.Decimal : 0;
				byte nulls = Rt.NullValue.Byte;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// A negative quotient such as -1 / 1m is below byte's 0 minimum and throws
					// OverflowException at the cast.
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, decimal[] col2, char[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				decimal null2 = hasNull2 ? col[1].NullValue.Decimal : 0;
				char nulls = Rt.NullValue.Char;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// Decimal converts to char directly, truncating: 65.9m gives code 65, while
					// negative quotients or quotients above 65535 throw OverflowException.
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, decimal[] col2, double[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				decimal null2 = hasNull2 ? col[1].NullValue.Decimal : 0;
				double nulls = Rt.NullValue.Double;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// 1 / 3m is the decimal 0.3333333333333333333333333333, which is rounded to
					// the nearest double when converted.
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, decimal[] col2, float[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				decimal null2 = hasNull2 ? col[1].NullValue.Decimal : 0;
				float nulls = Rt.NullValue.Float;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// The decimal quotient is rounded to the nearest float, keeping about 7
					// significant digits.
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(int[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				int null1 = hasNull1 ? col[0].NullValue.Int32 : 0;
				decimal null2 = hasNull2 ? col[1].NullValue.Decimal : 0;
				decimal nulls = Rt.NullValue.Decimal;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// Decimal divided by decimal is already decimal, so the cast is an identity;
					// the quotient itself is rounded to decimal's 28 to 29 significant digits.
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(short[] col1, long[] col2, long[] res, int count)
		{
			// Here col1 is short and widens to long; the division is integer, truncating toward
			// zero, and a zero divisor throws DivideByZeroException.
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				short null1 = hasNull1 ? col[0].NullValue.Int16 : (short)0;
				long null2 = hasNull2 ? col[1].NullValue.Int64 : 0;
				long nulls = Rt.NullValue.Int64;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// The short marker is compared to col1 after both widen to int, and the long
					// marker is compared to each divisor.
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// Since col1 lies between -32768 and 32767, every nonzero divisor gives a
					// quotient in that range, so -32768 / -1 gives 32768 with no overflow.
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>Divides the first column by the second.</summary>
		internal override void Combine(short[] col1, long[] col2, int[] res, int count)
		{
			if (UseTable)
			{
				bool hasNull1 = col[0].AllowNull;
				bool hasNull2 = col[1].AllowNull;
				short null1 = hasNull1 ? col[0].NullValue.Int16 : (short)0;
				long null2 = hasNull2 ? col[1].NullValue.Int64 : 0;
				int nulls = Rt.NullValue.Int32;
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// A row matching either marker takes the int result marker without dividing,
					// so a zero divisor on that row does not throw.
					if (hasNull1 && (null1 == col1[i]) ||
						hasNull2 && (null2 == col2[i]))
						res[i] = nulls;
					else
						res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (stopping)
						return;
					// The quotient's magnitude never exceeds 32768, so narrowing it to int always
					// keeps its value; only a zero divisor can fail here.
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}
		#endregion
	}
}
