/*
 * Computes the element-wise difference col1[row] - col2[row] for a double first column and a byte,
 * char, double or float second column, or a decimal second column with a long result, and stores
 * each difference, cast to the result array's element type, into res. Every Op overload follows
 * one pattern. When nullsAreSpecial is set, it first reads whether each input field allows nulls,
 * which value marks a null in each input, and the result field's null value, then writes that
 * result value for any row where either input holds its null marker. Without nullsAreSpecial every
 * row is subtracted as an ordinary number. Each loop stops at count or as soon as breakRequested
 * is true.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Holds one Op override per combination of operand and result types, so each loop runs on
	/// typed arrays without boxing. The members nullsAreSpecial, fieldList, resultField and
	/// breakRequested are not declared in this class, so they come from the base class.
	/// </summary>
	internal class SubtractBinary : BinaryOperation
	{
		/// <summary>
		/// Subtracts a byte column from a double column into bytes. The byte is promoted to double,
		/// so the subtraction happens in double and the cast to byte drops the fraction toward
		/// zero. For example, 10.6 - 3 = 7.6 is stored as 7. col1, col2 and res must each hold at
		/// least count elements, or indexing throws.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
		{
			// Null markers are ordinary values stored in the arrays, so they must be tested before
			// subtracting. Otherwise a marker would be treated as a real operand and produce a
			// meaningless difference.
			if (nullsAreSpecial)
			{
				// fieldList[0] describes col1 and fieldList[1] describes col2; the order must
				// match the operand order of the subtraction.
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				// When a column does not allow nulls, the 0 placeholder is never compared, because
				// the && in the row test short-circuits on the false flag. A real 0 in that column
				// is therefore never mistaken for null.
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				byte col2NullValue = col2Null ? fieldList[1].NullValue.ByteValue : (byte)0;
				// The result marker and the input markers are read once per call rather than once
				// per row, which keeps the loop body to array reads, comparisons and arithmetic.
				byte resultNull = resultField.NullValue.ByteValue;
				// breakRequested is checked before each row. If it becomes true partway through,
				// the loop exits and rows from that index on keep whatever res held before. When
				// count is 0, nothing is written.
				for (int row = 0; row < count && !breakRequested; row++)
				{
					// Either operand being null makes the result null. For example, if col2
					// allowed nulls with a marker of 255 and col2[row] were 255, res[row] would
					// get resultNull whatever col1[row] holds. The markers are compared by exact
					// equality, with no tolerance.
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (byte)((col1[row] - col2[row]));
				}
			}
			else
			{
				// Without special nulls, every row is subtracted directly, including any values
				// that would act as markers in the other branch.
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (byte)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Stores the double difference as a char by truncating it to a UTF-16 code unit. For
		/// example, 70.0 - 5 = 65.0 becomes the character with code 65.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, char[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				byte col2NullValue = col2Null ? fieldList[1].NullValue.ByteValue : (byte)0;
				// The result field's null marker is read as a char, which matches the element type
				// of res.
				char resultNull = resultField.NullValue.CharValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (char)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (char)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Stores the full double difference. The byte converts to double exactly and the final
		/// cast has no effect, so this overload only rounds inside the subtraction itself.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, double[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				byte col2NullValue = col2Null ? fieldList[1].NullValue.ByteValue : (byte)0;
				double resultNull = resultField.NullValue.DoubleValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (double)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (double)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Computes the difference in double, then rounds it once to the nearest float. For
		/// example, 1.0 - 0 stays 1.0f, while a double such as 0.1 becomes the float nearest to
		/// 0.1.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, float[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				byte col2NullValue = col2Null ? fieldList[1].NullValue.ByteValue : (byte)0;
				float resultNull = resultField.NullValue.SingleValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (float)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (float)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Converts each double difference to decimal. That conversion throws OverflowException
		/// when the difference is NaN, infinite or outside decimal's range, which stops the loop
		/// partway through res.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				byte col2NullValue = col2Null ? fieldList[1].NullValue.ByteValue : (byte)0;
				// The decimal result marker comes from the result field's DecimalValue, matching
				// the element type of res.
				decimal resultNull = resultField.NullValue.DecimalValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (decimal)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (decimal)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Subtracts a char column by its UTF-16 code. The char is promoted to double, and the
		/// result is truncated toward zero into a long. For example, 100.0 - 'A' (code 65) = 35.0
		/// gives 35.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, long[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				// The char null marker is compared with col2 as chars, so the test matches on the
				// exact code unit.
				char col2NullValue = col2Null ? fieldList[1].NullValue.CharValue : (char)0;
				// The long result marker is read through AsInt64Value, not through a value named
				// after the type as the byte, char and double overloads do.
				long resultNull = resultField.NullValue.AsInt64Value;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (long)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (long)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Same char-from-double subtraction as the long overload, truncated toward zero into an
		/// int. For example, 66.9 - 'A' = 1.9 gives 1.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, int[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				char col2NullValue = col2Null ? fieldList[1].NullValue.CharValue : (char)0;
				// The int result marker is read through AsInt32Value.
				int resultNull = resultField.NullValue.AsInt32Value;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (int)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (int)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Stores the difference truncated toward zero into a short. For example, 65.5 - 'B' (code
		/// 66) = -0.5 gives 0.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, short[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				char col2NullValue = col2Null ? fieldList[1].NullValue.CharValue : (char)0;
				// The short result marker is read through AsInt16Value.
				short resultNull = resultField.NullValue.AsInt16Value;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (short)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (short)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Stores the difference truncated into a signed byte. For example, 60.0 - 'A' (code 65) =
		/// -5.0 gives -5.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, sbyte[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				char col2NullValue = col2Null ? fieldList[1].NullValue.CharValue : (char)0;
				// The sbyte result marker is read through AsSbyteValue.
				sbyte resultNull = resultField.NullValue.AsSbyteValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (sbyte)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (sbyte)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Stores the char-from-double difference truncated into a byte. For example, 300.0 - 'A'
		/// (code 65) = 235.0 gives 235.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, byte[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				char col2NullValue = col2Null ? fieldList[1].NullValue.CharValue : (char)0;
				byte resultNull = resultField.NullValue.ByteValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (byte)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (byte)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Both the subtrahend and the result are chars, but the arithmetic still runs in double.
		/// For example, 98.0 - 'A' (code 65) = 33.0 becomes the character with code 33.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, char[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				char col2NullValue = col2Null ? fieldList[1].NullValue.CharValue : (char)0;
				char resultNull = resultField.NullValue.CharValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (char)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (char)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Keeps the double difference unchanged. A char widens to double exactly, so no precision
		/// is lost before the subtraction.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, double[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				char col2NullValue = col2Null ? fieldList[1].NullValue.CharValue : (char)0;
				double resultNull = resultField.NullValue.DoubleValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (double)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (double)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Rounds the double difference once to float. Small integral differences such as 100.0 -
		/// 'A' = 35.0 are stored exactly.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, float[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				char col2NullValue = col2Null ? fieldList[1].NullValue.CharValue : (char)0;
				float resultNull = resultField.NullValue.SingleValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (float)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (float)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Converts the difference to decimal, which throws OverflowException for a NaN, infinite
		/// or out-of-range difference.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				char col2NullValue = col2Null ? fieldList[1].NullValue.CharValue : (char)0;
				decimal resultNull = resultField.NullValue.DecimalValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (decimal)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (decimal)((col1[row] - col2[row]));
			}
		}
		/// <summary>
		/// Both operands are double. The difference is truncated toward zero into a long, so -2.5
		/// becomes -2 and 2.5 becomes 2.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, long[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				// Both markers are doubles, and each is compared with its own column by exact
				// double equality.
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				double col2NullValue = col2Null ? fieldList[1].NullValue.DoubleValue : (double)0;
				long resultNull = resultField.NullValue.AsInt64Value;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (long)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (long)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Truncates the double difference toward zero into an int. For example, 7.25 - 2.0 = 5.25
		/// gives 5.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, int[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				double col2NullValue = col2Null ? fieldList[1].NullValue.DoubleValue : (double)0;
				int resultNull = resultField.NullValue.AsInt32Value;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (int)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (int)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Truncates the double difference toward zero into a short. For example, 1000.9 - 0.4 =
		/// 1000.5 gives 1000.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, short[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				double col2NullValue = col2Null ? fieldList[1].NullValue.DoubleValue : (double)0;
				short resultNull = resultField.NullValue.AsInt16Value;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (short)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (short)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Truncates the double difference toward zero into an sbyte. For example, 3.0 - 10.5 =
		/// -7.5 gives -7.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, sbyte[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				double col2NullValue = col2Null ? fieldList[1].NullValue.DoubleValue : (double)0;
				sbyte resultNull = resultField.NullValue.AsSbyteValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (sbyte)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (sbyte)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Truncates the double difference toward zero into a byte. For example, 9.99 - 0.5 = 9.49
		/// gives 9.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, byte[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				double col2NullValue = col2Null ? fieldList[1].NullValue.DoubleValue : (double)0;
				byte resultNull = resultField.NullValue.ByteValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (byte)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (byte)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Truncates the double difference into a char code unit. For example, 70.5 - 4.0 = 66.5
		/// becomes the character with code 66.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, char[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				double col2NullValue = col2Null ? fieldList[1].NullValue.DoubleValue : (double)0;
				char resultNull = resultField.NullValue.CharValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (char)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (char)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// This is the only overload here where both operands and the result are double. The outer
		/// cast has no effect, so each result is exactly the IEEE subtraction.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, double[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				double col2NullValue = col2Null ? fieldList[1].NullValue.DoubleValue : (double)0;
				// A null row gets the result field's double marker, which need not equal either
				// input marker.
				double resultNull = resultField.NullValue.DoubleValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (double)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (double)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Subtracts in double precision and rounds only the final value to float. This gives a
		/// closer result than rounding each operand to float first.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, float[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				double col2NullValue = col2Null ? fieldList[1].NullValue.DoubleValue : (double)0;
				float resultNull = resultField.NullValue.SingleValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (float)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (float)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Converts each double difference to decimal. A NaN, infinite or out-of-range difference
		/// throws OverflowException and ends the call with res partly filled.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				double col2NullValue = col2Null ? fieldList[1].NullValue.DoubleValue : (double)0;
				decimal resultNull = resultField.NullValue.DecimalValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (decimal)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (decimal)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// The float operand widens to double exactly before the subtraction, carrying its binary
		/// rounding with it. For example, 1.0 - 0.1f gives about 0.8999999985, not 0.9, and
		/// truncating into a long gives 0.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, long[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				// The float marker is compared with the float elements of col2 directly, so the
				// null test involves no widening or rounding.
				float col2NullValue = col2Null ? fieldList[1].NullValue.SingleValue : (float)0;
				long resultNull = resultField.NullValue.AsInt64Value;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (long)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (long)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Widens the float to double, subtracts, and truncates into an int. For example, 10.0 -
		/// 2.5f = 7.5 gives 7.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, int[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				float col2NullValue = col2Null ? fieldList[1].NullValue.SingleValue : (float)0;
				int resultNull = resultField.NullValue.AsInt32Value;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (int)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (int)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Same widening subtraction, truncated into a short. For example, 0.0 - 3.75f = -3.75
		/// gives -3.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, short[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				float col2NullValue = col2Null ? fieldList[1].NullValue.SingleValue : (float)0;
				short resultNull = resultField.NullValue.AsInt16Value;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (short)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (short)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Same widening subtraction, truncated into an sbyte. For example, 5.0 - 1.5f = 3.5 gives
		/// 3.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, sbyte[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				float col2NullValue = col2Null ? fieldList[1].NullValue.SingleValue : (float)0;
				sbyte resultNull = resultField.NullValue.AsSbyteValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (sbyte)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (sbyte)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Same widening subtraction, truncated into a byte. For example, 200.0 - 0.25f = 199.75
		/// gives 199.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, byte[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				float col2NullValue = col2Null ? fieldList[1].NullValue.SingleValue : (float)0;
				byte resultNull = resultField.NullValue.ByteValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (byte)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (byte)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Same widening subtraction, truncated to a char code unit. For example, 68.0 - 1.5f =
		/// 66.5 gives the character with code 66.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, char[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				float col2NullValue = col2Null ? fieldList[1].NullValue.SingleValue : (float)0;
				char resultNull = resultField.NullValue.CharValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (char)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (char)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Keeps the double difference. The float operand widens exactly, so 1.0 - 0.1f stores
		/// about 0.8999999985 rather than 0.9.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, double[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				float col2NullValue = col2Null ? fieldList[1].NullValue.SingleValue : (float)0;
				double resultNull = resultField.NullValue.DoubleValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (double)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (double)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Widens the float to double, subtracts in double, and rounds once back to float. For
		/// example, 1.0 - 0.1f ends up as the float nearest 0.9.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, float[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				float col2NullValue = col2Null ? fieldList[1].NullValue.SingleValue : (float)0;
				float resultNull = resultField.NullValue.SingleValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (float)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (float)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// Converts the double difference of a double and a float to decimal, throwing
		/// OverflowException for NaN, infinite or out-of-range differences.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				float col2NullValue = col2Null ? fieldList[1].NullValue.SingleValue : (float)0;
				decimal resultNull = resultField.NullValue.DecimalValue;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (decimal)((col1[row] - col2[row]));
				}
			}
			else
			{
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (decimal)((col1[row] - col2[row]));
			}
		}

		/// <summary>
		/// The decimal operand is converted to double before the subtraction; the inner decimal
		/// cast has no effect. Decimals with more significant digits than a double holds lose
		/// precision, and the difference is then truncated toward zero into a long. For example,
		/// 10.0 - 2.5m = 7.5 gives 7.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
		{
			if (nullsAreSpecial)
			{
				bool col1Null = fieldList[0].AllowNull;
				bool col2Null = fieldList[1].AllowNull;
				double col1NullValue = col1Null ? fieldList[0].NullValue.DoubleValue : (double)0;
				// When col2 does not allow nulls, Decimal.Zero fills the marker but is never
				// compared, because the && short-circuits.
				decimal col2NullValue = col2Null ? fieldList[1].NullValue.DecimalValue : Decimal.Zero;
				long resultNull = resultField.NullValue.AsInt64Value;
				for (int row = 0; row < count && !breakRequested; row++)
				{
					// The col2 null test compares decimals, and decimal equality ignores scale, so
					// a stored 1.00m matches a marker of 1.0m.
					if (col1Null && col1NullValue == col1[row] || col2Null && col2NullValue == col2[row])
						res[row] = resultNull;
					else
						res[row] = (long)((col1[row] - (double)(decimal)col2[row]));
				}
			}
			else
			{
				// Without special nulls, each decimal is still converted to double before
				// subtracting, exactly as in the null-aware branch.
				for (int row = 0; row < count && !breakRequested; row++)
					res[row] = (long)((col1[row] - (double)(decimal)col2[row]));
			}
		}

	}
}
