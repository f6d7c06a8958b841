/*
 * Subtracts a second input column from a first, element by element, over blocks of count values,
 * and writes each difference into a result array whose element type is chosen by the overload.
 * Each overload pairs one input combination (double with decimal, or float with long, int or
 * short) with one result type and narrows or widens the difference with an explicit cast. When akj
 * is true, the overload first reads the AllowNull flags and NullValue sentinels of f[0] and f[1]
 * and the NullValue of g. It then writes g's sentinel wherever either input holds its own
 * sentinel. Every loop re-reads akk before each element and stops as soon as it is true.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Each override here has the same two-branch shape: a sentinel-aware loop when akj is true and
	/// a plain loop otherwise. A change to the null rule or to the stop condition therefore has to
	/// be repeated in every overload to keep them consistent.
	/// </summary>
	internal class SubtractBinary : BinaryArrayOperation
	{
		/// <summary>
		/// Writes (int)(col1[i] - (double)col2[i]) for i from 0 to count - 1. The decimal is
		/// converted to double first, so the subtraction runs in double arithmetic, and the cast to
		/// int drops the fraction toward zero. For example, 7.9 - 2.5m gives 5.4 and stores 5, and
		/// 2.5 - 7.9m gives -5.4 and stores -5. All three arrays need at least count elements. A
		/// count of zero writes nothing.
		/// </summary>
		internal override void ApplyBlock(double[] col1, decimal[] col2, int[] res, int count)
		{
			if (akj)
			{
				// The flags and sentinels are read once before the loop, not per element. When a
				// column disallows null, its placeholder of zero is never compared, because the &&
				// stops at the false AllowNull flag.
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				double firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.DoubleValue : 0.0;
				decimal secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.DecimalValue : decimal.Zero;
				int resultNull = ((OperationBase)this).g.NullValue.Int32Value;
				// !akk is tested before every element. If it turns true partway through, entries
				// from i onward keep whatever res held before the call.
				for (int i = 0; i < count && !akk; i++)
				{
					// A match on either input is enough. If the first input matches, the second
					// test is skipped, and the result sentinel is stored without subtracting.
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (int)(col1[i] - (double)col2[i]);
					}
				}
				// Returning here keeps the plain loop below from overwriting the sentinel results
				// just written.
				return;
			}
			// This loop runs when akj is false. Nothing is compared against sentinels, so a
			// sentinel value in either input is subtracted like any other number.
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (int)(col1[i] - (double)col2[i]);
			}
		}

		/// <summary>
		/// Same arithmetic as the int overload, narrowed to short. For example, 100.75 - 0.5m gives
		/// 100.25 and stores 100.
		/// </summary>
		internal override void ApplyBlock(double[] col1, decimal[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				double firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.DoubleValue : 0.0;
				decimal secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.DecimalValue : decimal.Zero;
				// The result sentinel is read as Int16Value so that it matches the short element
				// type of res.
				short resultNull = ((OperationBase)this).g.NullValue.Int16Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (short)(col1[i] - (double)col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (short)(col1[i] - (double)col2[i]);
			}
		}

		/// <summary>
		/// Same arithmetic narrowed to sbyte, with the fraction dropped toward zero. For example,
		/// 3.2 - 10m gives -6.8 and stores -6.
		/// </summary>
		internal override void ApplyBlock(double[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				double firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.DoubleValue : 0.0;
				decimal secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.DecimalValue : decimal.Zero;
				// Unlike the short and int overloads, this sentinel comes from member d of
				// g.NullValue rather than from a typed property.
				sbyte resultNull = ((OperationBase)this).g.NullValue.d;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (sbyte)(col1[i] - (double)col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (sbyte)(col1[i] - (double)col2[i]);
			}
		}

		/// <summary>
		/// Same arithmetic narrowed to byte. For example, 12.6 - 2.1m gives about 10.5 and stores
		/// 10. The result sentinel is taken from member e of g.NullValue.
		/// </summary>
		internal override void Apply(double[] col1, decimal[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				double firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.DoubleValue : 0.0;
				decimal secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.DecimalValue : decimal.Zero;
				byte resultNull = ((OperationBase)this).g.NullValue.e;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (byte)(col1[i] - (double)col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (byte)(col1[i] - (double)col2[i]);
			}
		}

		/// <summary>
		/// The difference is converted to ushort and then reinterpreted as a char code. For
		/// example, 70.0 - 5m gives 65 and stores 'A'.
		/// </summary>
		internal override void Apply(double[] col1, decimal[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				double firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.DoubleValue : 0.0;
				decimal secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.DecimalValue : decimal.Zero;
				// This f is a member of g.NullValue and is separate from the f array that supplies
				// the two input columns.
				char resultNull = ((OperationBase)this).g.NullValue.f;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (char)(ushort)(col1[i] - (double)col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (char)(ushort)(col1[i] - (double)col2[i]);
			}
		}

		/// <summary>
		/// No narrowing happens here. The only conversion is decimal to double, so col2[i] is
		/// rounded to the nearest double before the subtraction. For example, 10.5 - 0.25m stores
		/// 10.25 exactly.
		/// </summary>
		internal override void Apply(double[] col1, decimal[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				double firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.DoubleValue : 0.0;
				decimal secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.DecimalValue : decimal.Zero;
				double resultNull = ((OperationBase)this).g.NullValue.DoubleValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// The sentinel branch and the plain branch compute the difference
						// identically, so the two paths differ only in the sentinel test.
						res[i] = col1[i] - (double)col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = col1[i] - (double)col2[i];
			}
		}

		/// <summary>
		/// The subtraction runs in double and is rounded to float only afterwards. Precision is
		/// therefore lost once, at the store, not in the arithmetic.
		/// </summary>
		internal override void Apply(double[] col1, decimal[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				double firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.DoubleValue : 0.0;
				decimal secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.DecimalValue : decimal.Zero;
				float resultNull = ((OperationBase)this).g.NullValue.SingleValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (float)(col1[i] - (double)col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (float)(col1[i] - (double)col2[i]);
			}
		}

		/// <summary>
		/// The double difference is converted back to decimal. C# throws OverflowException on that
		/// explicit conversion when the value is NaN, infinite or outside decimal's range. Such an
		/// exception ends the loop with earlier entries of res already written.
		/// </summary>
		internal override void Apply(double[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				double firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.DoubleValue : 0.0;
				decimal secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.DecimalValue : decimal.Zero;
				decimal resultNull = ((OperationBase)this).g.NullValue.DecimalValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (decimal)(col1[i] - (double)col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (decimal)(col1[i] - (double)col2[i]);
			}
		}

		/// <summary>
		/// C# converts the long operand implicitly to float, so this subtraction runs in float, not
		/// double. Longs beyond 2^24 in magnitude can round; for example, 16777217 becomes 16777216
		/// before subtracting. The difference is then truncated to long: 5.5f - 2 gives 3.5 and
		/// stores 3.
		/// </summary>
		internal override void Apply(float[] col1, long[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				// The placeholder 0 is only a default for the local. It is never compared while
				// AllowNull is false.
				long secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int64Value : 0;
				long resultNull = ((OperationBase)this).g.NullValue.Int64Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (long)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (long)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Float arithmetic as in the long-result overload, truncated to int. For example, -1.5f -
		/// 1 gives -2.5 and stores -2.
		/// </summary>
		internal override void Apply(float[] col1, long[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				long secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int64Value : 0;
				int resultNull = ((OperationBase)this).g.NullValue.Int32Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (int)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (int)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Float difference truncated to short. For example, 40.9f - 10 gives 30.9 and stores 30.
		/// </summary>
		internal override void Apply(float[] col1, long[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				long secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int64Value : 0;
				// The result sentinel is read as Int16Value to match res.
				short resultNull = ((OperationBase)this).g.NullValue.Int16Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (short)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (short)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Float difference truncated to sbyte. For example, 0.5f - 7 gives -6.5 and stores -6.
		/// </summary>
		internal override void Apply(float[] col1, long[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				long secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int64Value : 0;
				sbyte resultNull = ((OperationBase)this).g.NullValue.d;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Float difference truncated to byte, using member e of g.NullValue as the result
		/// sentinel. For example, 9.8f - 2 gives about 7.8 and stores 7.
		/// </summary>
		internal override void Apply(float[] col1, long[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				long secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int64Value : 0;
				byte resultNull = ((OperationBase)this).g.NullValue.e;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (byte)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The float difference goes through ushort to char. For example, 98.9f - 1 gives about
		/// 97.9 and stores code 97, 'a'.
		/// </summary>
		internal override void Apply(float[] col1, long[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				long secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int64Value : 0;
				char resultNull = ((OperationBase)this).g.NullValue.f;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (char)(ushort)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (char)(ushort)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The difference is computed in float and only then widened to double. The stored value
		/// therefore carries float precision; for example, 0.1f - 0 stores the double equal to
		/// 0.1f, not 0.1.
		/// </summary>
		internal override void Apply(float[] col1, long[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				long secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int64Value : 0;
				double resultNull = ((OperationBase)this).g.NullValue.DoubleValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						// The implicit float-to-double widening is exact, so no extra rounding
						// happens at the store.
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = col1[i] - col2[i];
			}
		}

		/// <summary>
		/// The difference is already a float, so the (float) cast leaves its value unchanged. The
		/// only rounding comes from converting the long and from the float subtraction itself.
		/// </summary>
		internal override void Apply(float[] col1, long[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				long secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int64Value : 0;
				float resultNull = ((OperationBase)this).g.NullValue.SingleValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (float)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (float)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The float difference is converted explicitly to decimal. C# throws OverflowException for
		/// NaN, infinity or values outside decimal's range, which stops the block with earlier
		/// entries already stored.
		/// </summary>
		internal override void Apply(float[] col1, long[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				long secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int64Value : 0;
				decimal resultNull = ((OperationBase)this).g.NullValue.DecimalValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (decimal)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (decimal)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The int operand converts implicitly to float, so ints beyond 2^24 in magnitude can round
		/// before subtracting. The float difference is then truncated to long. For example, 2.25f -
		/// 5 gives -2.75 and stores -2.
		/// </summary>
		internal override void Apply(float[] col1, int[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				// The second sentinel is read as Int32Value, matching the int element type of
				// col2.
				int secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int32Value : 0;
				long resultNull = ((OperationBase)this).g.NullValue.Int64Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (long)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (long)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Float difference of float and int, truncated to int. For example, 1000.6f - 1 gives
		/// about 999.6 and stores 999.
		/// </summary>
		internal override void Apply(float[] col1, int[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				int secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int32Value : 0;
				int resultNull = ((OperationBase)this).g.NullValue.Int32Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (int)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (int)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Truncated to short. For example, 12.5f - 20 gives -7.5 and stores -7.
		/// </summary>
		internal override void Apply(float[] col1, int[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				int secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int32Value : 0;
				short resultNull = ((OperationBase)this).g.NullValue.Int16Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (short)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (short)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Truncated to sbyte, with member d of g.NullValue as the result sentinel. For example,
		/// 64.4f - 4 gives about 60.4 and stores 60.
		/// </summary>
		internal override void Apply(float[] col1, int[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				int secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int32Value : 0;
				sbyte resultNull = ((OperationBase)this).g.NullValue.d;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Truncated to byte, with member e of g.NullValue as the result sentinel. For example,
		/// 255.9f - 5 gives about 250.9 and stores 250.
		/// </summary>
		internal override void Apply(float[] col1, int[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				int secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int32Value : 0;
				byte resultNull = ((OperationBase)this).g.NullValue.e;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (byte)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Float difference through ushort to char. For example, 50f - 2 gives 48 and stores '0'.
		/// </summary>
		internal override void Apply(float[] col1, int[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				int secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int32Value : 0;
				char resultNull = ((OperationBase)this).g.NullValue.f;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (char)(ushort)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (char)(ushort)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Float arithmetic widened to double after the subtraction, so the stored double has no
		/// more precision than the float difference.
		/// </summary>
		internal override void Apply(float[] col1, int[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				int secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int32Value : 0;
				double resultNull = ((OperationBase)this).g.NullValue.DoubleValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = col1[i] - col2[i];
			}
		}

		/// <summary>
		/// The subtraction already yields float, so the cast does not change the value.
		/// </summary>
		internal override void Apply(float[] col1, int[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				int secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int32Value : 0;
				float resultNull = ((OperationBase)this).g.NullValue.SingleValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (float)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (float)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Explicit float-to-decimal conversion. It throws OverflowException for NaN, infinity or
		/// out-of-range differences, stopping the loop part way through the block.
		/// </summary>
		internal override void Apply(float[] col1, int[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				int secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int32Value : 0;
				decimal resultNull = ((OperationBase)this).g.NullValue.DecimalValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (decimal)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (decimal)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// A short converts exactly to float, so only the float operand and the float difference
		/// limit precision here. For example, 2.75f - (short)-3 gives 5.75 and stores 5.
		/// </summary>
		internal override void Apply(float[] col1, short[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				// The second sentinel is read as Int16Value to match the short element type of
				// col2. Its short zero default is unused while AllowNull is false.
				short secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int16Value : ((short)0);
				long resultNull = ((OperationBase)this).g.NullValue.Int64Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (long)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (long)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Float minus short, truncated to int. For example, -0.9f - 0 gives -0.9 and stores 0,
		/// because the fraction is dropped toward zero.
		/// </summary>
		internal override void Apply(float[] col1, short[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				short secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int16Value : ((short)0);
				int resultNull = ((OperationBase)this).g.NullValue.Int32Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (int)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (int)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Float minus short, truncated to short. For example, 300.3f - 300 gives about 0.3 and
		/// stores 0.
		/// </summary>
		internal override void Apply(float[] col1, short[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				short secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int16Value : ((short)0);
				short resultNull = ((OperationBase)this).g.NullValue.Int16Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (short)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (short)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Truncated to sbyte. For example, 11.99f - 1 gives about 10.99 and stores 10.
		/// </summary>
		internal override void Apply(float[] col1, short[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				short secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int16Value : ((short)0);
				sbyte resultNull = ((OperationBase)this).g.NullValue.d;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Truncated to byte, using member e of g.NullValue for null results. For example, 4.5f - 4
		/// gives 0.5 and stores 0.
		/// </summary>
		internal override void Apply(float[] col1, short[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				short secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int16Value : ((short)0);
				byte resultNull = ((OperationBase)this).g.NullValue.e;
				for (int i = 0; i < count && !akk; i++)
				{
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (byte)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Float difference through ushort to char. For example, 67.2f - 0 gives about 67.2 and
		/// stores code 67, 'C'.
		/// </summary>
		internal override void Apply(float[] col1, short[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				short secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int16Value : ((short)0);
				char resultNull = ((OperationBase)this).g.NullValue.f;
				for (int i = 0; i < count && !akk; i++)
				{
					// As in every overload, a sentinel on either side yields the result sentinel.
					// The comparison uses float equality for the first input and short equality
					// for the second.
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (char)(ushort)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (char)(ushort)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// The float difference is widened to double without a cast, so the stored value is exactly
		/// the float result. This is the last combination this class handles.
		/// </summary>
		internal override void Apply(float[] col1, short[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool firstAllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool secondAllowsNull = ((OperationBase)this).f[1].AllowNull;
				float firstNull = firstAllowsNull ? ((OperationBase)this).f[0].NullValue.SingleValue : 0f;
				short secondNull = secondAllowsNull ? ((OperationBase)this).f[1].NullValue.Int16Value : ((short)0);
				double resultNull = ((OperationBase)this).g.NullValue.DoubleValue;
				for (int i = 0; i < count && !akk; i++)
				{
					// The test runs before any arithmetic, so a sentinel input never reaches the
					// subtraction on this path.
					if (firstAllowsNull && firstNull == col1[i] || secondAllowsNull && secondNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			// With akj false, every element up to count, or until akk turns true, is computed
			// directly. Sentinel inputs yield ordinary differences rather than g's NullValue.
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = col1[i] - col2[i];
			}
		}
	}
}
