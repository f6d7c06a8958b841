/*
 * Multiplies two input columns element by element into a typed result column, with one override
 * per pair of input and output element types: a double column times a decimal column, and a float
 * column times a long, int or short column. Every override walks indices 0 through count minus one
 * and checks _cancelled before each element, so a cancelled run leaves the rest of res as it was.
 * When _checkNulls is set, each input value is compared with the null value of its argument in
 * _args, and a match on either side writes the result type's null value instead of a product. The
 * product is computed in floating point and then cast to the result element type, which drops the
 * fractional part for integer and char results.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// All overrides share one shape; only the element types, the NullValue accessor and the final
	/// cast differ. A change to the null rule or the loop must be repeated in every overload, or
	/// results will depend on which type pair is being multiplied.
	/// </summary>
	internal class MultiplyBinary : BinaryArrayOperation
	{
		/// <summary>
		/// Writes col1[i] times col2[i], truncated to int, into res for each index below count;
		/// e.g. 2.5 and 3m give 7.5, stored as 7, and -2.5 and 3m give -7.5, stored as -7. The
		/// decimal operand is turned into a double before multiplying, so the arithmetic is double
		/// precision, not decimal. Each array must hold at least count elements, or indexing
		/// throws.
		/// </summary>
		internal override void ApplyBlock(double[] col1, decimal[] col2, int[] res, int count) 
		{
			// Only this branch tests for nulls; the else branch skips every comparison, so a null
			// value in the input is then multiplied like any other number.
			if (_checkNulls)
			{
				// The null flags and values are read once, before the loop, rather than once per
				// row.
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				// When an argument does not allow nulls, its null value is replaced by zero. That
				// zero is never compared, because the nullable flag short-circuits the test, so a
				// real zero input is still multiplied.
				double null1 = nullable1 ? this._args[0].NullValue.Double : (double) 0D;
				decimal null2 = nullable2 ? this._args[1].NullValue.Decimal : (decimal) 0D;
				// The null value for the result comes from _resultType, not from either argument,
				// so a null input becomes the output column's own marker.
				int nullResult = this._resultType.NullValue.Int;
				// Once _cancelled turns true, the loop stops and positions from i onward keep
				// their previous contents.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Each side is compared in its own type. The decimal null value is matched
					// exactly against col2[i] before any conversion to double, and a null in
					// either column alone gives a null result.
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (int)(col1[i] * (double) col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] * (double) col2[i]);
		}
		/// <summary>
		/// Same steps as the int overload, with the product truncated to short; e.g. 1.5 and 4m
		/// give 6.0, stored as 6.
		/// </summary>
		internal override void ApplyBlock(double[] col1, decimal[] col2, short[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				double null1 = nullable1 ? this._args[0].NullValue.Double : (double) 0D;
				decimal null2 = nullable2 ? this._args[1].NullValue.Decimal : (decimal) 0D;
				short nullResult = this._resultType.NullValue.Short;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (short)(col1[i] * (double) col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] * (double) col2[i]);
		}
		/// <summary>
		/// Truncates the double product to sbyte toward zero; e.g. -2.5 and 3m give -7.5, stored as
		/// -7.
		/// </summary>
		internal override void ApplyBlock(double[] col1, decimal[] col2, sbyte[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				double null1 = nullable1 ? this._args[0].NullValue.Double : (double) 0D;
				decimal null2 = nullable2 ? this._args[1].NullValue.Decimal : (decimal) 0D;
				sbyte nullResult = this._resultType.NullValue.SByte;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (sbyte)(col1[i] * (double) col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] * (double) col2[i]);
		}
		/// <summary>
		/// Truncates the double product to byte; e.g. 2.5 and 40m give 100.0, stored as 100.
		/// </summary>
		internal override void Apply(double[] col1, decimal[] col2, byte[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				double null1 = nullable1 ? this._args[0].NullValue.Double : (double) 0D;
				decimal null2 = nullable2 ? this._args[1].NullValue.Decimal : (decimal) 0D;
				byte nullResult = this._resultType.NullValue.Byte;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (byte)(col1[i] * (double) col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] * (double) col2[i]);
		}
		/// <summary>
		/// Truncates the product to a UTF-16 code unit; e.g. 65.9 and 1m give 65.9, stored as
		/// (char)65, which is 'A'.
		/// </summary>
		internal override void Apply(double[] col1, decimal[] col2, char[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				double null1 = nullable1 ? this._args[0].NullValue.Double : (double) 0D;
				decimal null2 = nullable2 ? this._args[1].NullValue.Decimal : (decimal) 0D;
				char nullResult = this._resultType.NullValue.Char;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (char)(col1[i] * (double) col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] * (double) col2[i]);
		}
		/// <summary>
		/// The (double) cast on the product changes nothing, because the arithmetic is already in
		/// double. The result still carries any rounding from turning the decimal operand into a
		/// double.
		/// </summary>
		internal override void Apply(double[] col1, decimal[] col2, double[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				double null1 = nullable1 ? this._args[0].NullValue.Double : (double) 0D;
				decimal null2 = nullable2 ? this._args[1].NullValue.Decimal : (decimal) 0D;
				// nullResult is read through NullValue.Double, the same accessor as null1, but it
				// comes from the result type rather than from argument 0, so the two values can
				// differ.
				double nullResult = this._resultType.NullValue.Double;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (double)(col1[i] * (double) col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)(col1[i] * (double) col2[i]);
		}
		/// <summary>
		/// The value is rounded twice: once when the decimal becomes a double, and again when the
		/// double product is narrowed to float.
		/// </summary>
		internal override void Apply(double[] col1, decimal[] col2, float[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				double null1 = nullable1 ? this._args[0].NullValue.Double : (double) 0D;
				decimal null2 = nullable2 ? this._args[1].NullValue.Decimal : (decimal) 0D;
				float nullResult = this._resultType.NullValue.Float;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (float)(col1[i] * (double) col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] * (double) col2[i]);
		}
		/// <summary>
		/// The product is computed in double and only then converted to decimal, so col2's decimal
		/// precision is not kept. An explicit double-to-decimal conversion throws OverflowException
		/// for NaN, infinity or values beyond decimal's range; in that case, earlier positions in
		/// res have already been written.
		/// </summary>
		internal override void Apply(double[] col1, decimal[] col2, decimal[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				double null1 = nullable1 ? this._args[0].NullValue.Double : (double) 0D;
				decimal null2 = nullable2 ? this._args[1].NullValue.Decimal : (decimal) 0D;
				decimal nullResult = this._resultType.NullValue.Decimal;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (decimal)(col1[i] * (double) col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] * (double) col2[i]);
		}
		/// <summary>
		/// In C#, float times long converts the long to float and multiplies in single precision,
		/// so longs above 2^24 in size can lose low digits first. E.g. 1.5f and 16777217 use
		/// 16777216f, give 25165824f, and store 25165824, whereas the exact product 25165825.5
		/// would truncate to 25165825.
		/// </summary>
		internal override void Apply(float[] col1, long[] col2, long[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				// The long null value is compared exactly with col2[i] before any float
				// conversion, so two longs that round to the same float are still told apart by
				// this test.
				long null2 = nullable2 ? this._args[1].NullValue.Long : 0L;
				long nullResult = this._resultType.NullValue.Long;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] * col2[i]);
		}
		/// <summary>
		/// Single-precision product truncated to int; e.g. 2.5f and 3L give 7.5f, stored as 7.
		/// </summary>
		internal override void Apply(float[] col1, long[] col2, int[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				long null2 = nullable2 ? this._args[1].NullValue.Long : 0L;
				int nullResult = this._resultType.NullValue.Int;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] * col2[i]);
		}
		/// <summary>
		/// Single-precision product truncated to short; e.g. 0.5f and 9L give 4.5f, stored as 4.
		/// </summary>
		internal override void Apply(float[] col1, long[] col2, short[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				long null2 = nullable2 ? this._args[1].NullValue.Long : 0L;
				short nullResult = this._resultType.NullValue.Short;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] * col2[i]);
		}
		/// <summary>
		/// Single-precision product truncated to sbyte toward zero; e.g. -1.5f and 5L give -7.5f,
		/// stored as -7.
		/// </summary>
		internal override void Apply(float[] col1, long[] col2, sbyte[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				long null2 = nullable2 ? this._args[1].NullValue.Long : 0L;
				sbyte nullResult = this._resultType.NullValue.SByte;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
		}
		/// <summary>
		/// Single-precision product truncated to byte; e.g. 2.5f and 40L give 100f, stored as 100.
		/// </summary>
		internal override void Apply(float[] col1, long[] col2, byte[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				long null2 = nullable2 ? this._args[1].NullValue.Long : 0L;
				byte nullResult = this._resultType.NullValue.Byte;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] * col2[i]);
		}
		/// <summary>
		/// Single-precision product truncated to a char code unit; e.g. 32.5f and 2L give 65f,
		/// stored as 'A'.
		/// </summary>
		internal override void Apply(float[] col1, long[] col2, char[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				long null2 = nullable2 ? this._args[1].NullValue.Long : 0L;
				char nullResult = this._resultType.NullValue.Char;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] * col2[i]);
		}
		/// <summary>
		/// No cast is written, because the float product widens to double on assignment. The
		/// widening happens after the single-precision multiply, so the stored double has only
		/// float precision; e.g. 0.1f and 3L give 0.30000001192092896.
		/// </summary>
		internal override void Apply(float[] col1, long[] col2, double[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				long null2 = nullable2 ? this._args[1].NullValue.Long : 0L;
				double nullResult = this._resultType.NullValue.Double;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] * col2[i]);
		}
		/// <summary>
		/// The (float) cast changes nothing, because float times long already yields a float.
		/// </summary>
		internal override void Apply(float[] col1, long[] col2, float[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				long null2 = nullable2 ? this._args[1].NullValue.Long : 0L;
				float nullResult = this._resultType.NullValue.Float;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] * col2[i]);
		}
		/// <summary>
		/// The float product is converted to decimal with an explicit cast. That cast throws
		/// OverflowException for NaN, infinity or values beyond decimal's range, leaving earlier
		/// positions in res already written.
		/// </summary>
		internal override void Apply(float[] col1, long[] col2, decimal[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				long null2 = nullable2 ? this._args[1].NullValue.Long : 0L;
				decimal nullResult = this._resultType.NullValue.Decimal;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
		}
		/// <summary>
		/// float times int converts the int to float, so ints above 2^24 in size may round before
		/// the multiply; e.g. 16777217 becomes 16777216f. The float product is then truncated to
		/// long.
		/// </summary>
		internal override void Apply(float[] col1, int[] col2, long[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				// The int null value is compared with col2[i] in int, before conversion to float,
				// so the null test is exact even where the multiply is not.
				int null2 = nullable2 ? this._args[1].NullValue.Int : 0;
				long nullResult = this._resultType.NullValue.Long;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] * col2[i]);
		}
		/// <summary>
		/// Single-precision product truncated to int; e.g. 2.5f and 3 give 7.5f, stored as 7.
		/// </summary>
		internal override void Apply(float[] col1, int[] col2, int[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				int null2 = nullable2 ? this._args[1].NullValue.Int : 0;
				int nullResult = this._resultType.NullValue.Int;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] * col2[i]);
		}
		/// <summary>
		/// Single-precision product truncated to short; e.g. 1.25f and 10 give 12.5f, stored as 12.
		/// </summary>
		internal override void Apply(float[] col1, int[] col2, short[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				int null2 = nullable2 ? this._args[1].NullValue.Int : 0;
				short nullResult = this._resultType.NullValue.Short;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] * col2[i]);
		}
		/// <summary>
		/// Single-precision product truncated to sbyte toward zero; e.g. -0.5f and 9 give -4.5f,
		/// stored as -4.
		/// </summary>
		internal override void Apply(float[] col1, int[] col2, sbyte[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				int null2 = nullable2 ? this._args[1].NullValue.Int : 0;
				sbyte nullResult = this._resultType.NullValue.SByte;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
		}
		/// <summary>
		/// Single-precision product truncated to byte; e.g. 0.5f and 201 give 100.5f, stored as
		/// 100.
		/// </summary>
		internal override void Apply(float[] col1, int[] col2, byte[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				int null2 = nullable2 ? this._args[1].NullValue.Int : 0;
				byte nullResult = this._resultType.NullValue.Byte;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] * col2[i]);
		}
		/// <summary>
		/// Single-precision product truncated to a char code unit; e.g. 6.5f and 10 give 65f,
		/// stored as 'A'.
		/// </summary>
		internal override void Apply(float[] col1, int[] col2, char[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				int null2 = nullable2 ? this._args[1].NullValue.Int : 0;
				char nullResult = this._resultType.NullValue.Char;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] * col2[i]);
		}
		/// <summary>
		/// The float product widens to double on assignment without a cast, so the stored value has
		/// float precision, not double.
		/// </summary>
		internal override void Apply(float[] col1, int[] col2, double[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				int null2 = nullable2 ? this._args[1].NullValue.Int : 0;
				double nullResult = this._resultType.NullValue.Double;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] * col2[i]);
		}
		/// <summary>
		/// The (float) cast changes nothing, because float times int already yields a float.
		/// </summary>
		internal override void Apply(float[] col1, int[] col2, float[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				int null2 = nullable2 ? this._args[1].NullValue.Int : 0;
				float nullResult = this._resultType.NullValue.Float;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] * col2[i]);
		}
		/// <summary>
		/// The explicit float-to-decimal cast throws OverflowException for NaN, infinity or
		/// out-of-range products, partway through the loop.
		/// </summary>
		internal override void Apply(float[] col1, int[] col2, decimal[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				int null2 = nullable2 ? this._args[1].NullValue.Int : 0;
				decimal nullResult = this._resultType.NullValue.Decimal;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
		}
		/// <summary>
		/// Every short fits exactly in a float, so only the multiply itself rounds. The float
		/// product is then truncated to long; e.g. 2.5f and 3 give 7.5f, stored as 7.
		/// </summary>
		internal override void Apply(float[] col1, short[] col2, long[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				// The null value for a short argument is compared with col2[i] as a short, and
				// zero stands in, unused, when the argument is not nullable.
				short null2 = nullable2 ? this._args[1].NullValue.Short : (short) 0;
				long nullResult = this._resultType.NullValue.Long;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] * col2[i]);
		}
		/// <summary>
		/// Single-precision product truncated to int; e.g. -1.5f and 7 give -10.5f, stored as -10.
		/// </summary>
		internal override void Apply(float[] col1, short[] col2, int[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				short null2 = nullable2 ? this._args[1].NullValue.Short : (short) 0;
				int nullResult = this._resultType.NullValue.Int;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] * col2[i]);
		}
		/// <summary>
		/// Single-precision product truncated to short; e.g. 0.75f and 8 give 6f, stored as 6.
		/// </summary>
		internal override void Apply(float[] col1, short[] col2, short[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				short null2 = nullable2 ? this._args[1].NullValue.Short : (short) 0;
				short nullResult = this._resultType.NullValue.Short;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] * col2[i]);
		}
		/// <summary>
		/// Single-precision product truncated to sbyte toward zero; e.g. 1.5f and 5 give 7.5f,
		/// stored as 7.
		/// </summary>
		internal override void Apply(float[] col1, short[] col2, sbyte[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				short null2 = nullable2 ? this._args[1].NullValue.Short : (short) 0;
				sbyte nullResult = this._resultType.NullValue.SByte;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
		}
		/// <summary>
		/// Single-precision product truncated to byte; e.g. 0.25f and 402 give 100.5f, stored as
		/// 100.
		/// </summary>
		internal override void Apply(float[] col1, short[] col2, byte[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				short null2 = nullable2 ? this._args[1].NullValue.Short : (short) 0;
				byte nullResult = this._resultType.NullValue.Byte;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] * col2[i]);
		}
		/// <summary>
		/// Single-precision product truncated to a char code unit; e.g. 0.5f and 131 give 65.5f,
		/// stored as 'A'.
		/// </summary>
		internal override void Apply(float[] col1, short[] col2, char[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				short null2 = nullable2 ? this._args[1].NullValue.Short : (short) 0;
				char nullResult = this._resultType.NullValue.Char;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] * col2[i]);
		}
		/// <summary>
		/// The float product widens to double on assignment without a cast. Null inputs get the
		/// result type's double null value, not a product.
		/// </summary>
		internal override void Apply(float[] col1, short[] col2, double[] res, int count) 
		{
			if (_checkNulls)
			{
				bool nullable1 = this._args[0].AllowNull;
				bool nullable2 = this._args[1].AllowNull;
				float null1 = nullable1 ? this._args[0].NullValue.Float : 0F;
				short null2 = nullable2 ? this._args[1].NullValue.Short : (short) 0;
				double nullResult = this._resultType.NullValue.Double;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (nullable1 && null1 == col1[i] || nullable2 && null2 == col2[i])
						res[i] = nullResult;
					else
						res[i] = (col1[i] * col2[i]);
				}
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] * col2[i]);
		}
	}
}
