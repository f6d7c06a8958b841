/*
 * Computes element-wise differences col1[i] - col2[i] for a double first column against a long,
 * int, short, sbyte or byte second column, and writes each difference into an array of a chosen
 * numeric or char type. Every Combine overload has the same shape. When _hasNull is set, it reads
 * each input's AllowNull flag and null sentinel from _props[0] and _props[1], and the output
 * sentinel from _resultProp. It then writes that output sentinel wherever an input equals its own
 * sentinel. Otherwise it subtracts with no checks. Every loop stops at count or as soon as _break
 * is true.
 */
namespace C1.DataEngine
{
	internal class SubtractBinary : BinaryArrayOperation
	{
		/// <summary>
		/// Subtracts a long column from a double column into float. col2[i] is widened to double
		/// first, so long values above 2^53 in magnitude are rounded before subtracting. The double
		/// difference is then rounded to the nearest float; for example, 1.5 - 1 = 0.5 stays exact.
		/// </summary>
		internal override void Combine(double[] col1, long[] col2, float[] res, int count)
		{
			// _hasNull picks the checked path; when it is false, sentinels are never read and
			// every slot gets a plain difference.
			if (_hasNull)
			{
				// Flags and sentinels are read once before the loop rather than per element. A
				// column that does not allow nulls gets a 0 placeholder that the short-circuit &&
				// below never compares.
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				long nval2 = allowNull2 ? _props[1].NullValue.Int64Value : 0;
				// The output sentinel is written for any row where either input is null.
				float nv = _resultProp.NullValue.SingleValue;
				// The loop ends early once _break is true; slots from that index to count - 1 keep
				// whatever res held before the call.
				for (int i = 0; i < count && !_break; i++)
				{
					// && binds tighter than ||, so this reads (allowNull1 and col1 matches) or
					// (allowNull2 and col2 matches), and a match in either column is enough.
					// Matching is exact equality: a double sentinel of -1.0 matches only -1.0, not
					// -0.9999.
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				// This path skips the sentinel comparisons but uses the same subtraction and cast,
				// so both paths give identical values for non-null rows.
				for (int i = 0; i < count && !_break; i++)
					res[i] = (float)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// For a decimal result, the explicit double-to-decimal conversion throws OverflowException
		/// when the difference is NaN, infinite or outside decimal range. The exception leaves the
		/// loop with earlier slots already written.
		/// </summary>
		internal override void Combine(double[] col1, long[] col2, decimal[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				long nval2 = allowNull2 ? _props[1].NullValue.Int64Value : 0;
				// The sentinel is read as a decimal so it lands in res without any conversion.
				decimal nv = _resultProp.NullValue.DecimalValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				// This uses the same conversion as the checked path, so the same OverflowException
				// cases apply here.
				for (int i = 0; i < count && !_break; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Subtracts an int column into a long result. col2[i] converts to double exactly, and the
		/// cast to long truncates toward zero: 7.9 - 2 = 5.9 gives 5, and -7.9 - 2 = -9.9 gives -9.
		/// </summary>
		internal override void Combine(double[] col1, int[] col2, long[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				// Int32Value matches col2's element type, so the comparison below is int against
				// int with no widening.
				int nval2 = allowNull2 ? _props[1].NullValue.Int32Value : 0;
				long nv = _resultProp.NullValue.Int64Value;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces an int result; the cast truncates the double difference toward zero as in the
		/// long overload, so 3.25 - 1 = 2.25 becomes 2.
		/// </summary>
		internal override void Combine(double[] col1, int[] col2, int[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				int nval2 = allowNull2 ? _props[1].NullValue.Int32Value : 0;
				int nv = _resultProp.NullValue.Int32Value;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a short result by truncating toward zero; for example, 100.6 - 50 = 50.6 gives
		/// 50.
		/// </summary>
		internal override void Combine(double[] col1, int[] col2, short[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				int nval2 = allowNull2 ? _props[1].NullValue.Int32Value : 0;
				short nv = _resultProp.NullValue.Int16Value;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces an sbyte result; for example, 10.0 - 13 = -3.0 gives -3, which fits because the
		/// result type is signed.
		/// </summary>
		internal override void Combine(double[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				int nval2 = allowNull2 ? _props[1].NullValue.Int32Value : 0;
				sbyte nv = _resultProp.NullValue.SByteValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a byte result; for example, 10.5 - 3 = 7.5 gives 7 after truncation.
		/// </summary>
		internal override void Combine(double[] col1, int[] col2, byte[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				int nval2 = allowNull2 ? _props[1].NullValue.Int32Value : 0;
				byte nv = _resultProp.NullValue.ByteValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a char result by way of ushort: the difference first becomes a 16-bit unsigned
		/// code, then that code is taken as a char. For example, 70.0 - 5 = 65.0 gives ushort 65,
		/// which is 'A'.
		/// </summary>
		internal override void Combine(double[] col1, int[] col2, char[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				int nval2 = allowNull2 ? _props[1].NullValue.Int32Value : 0;
				// CharValue supplies the output sentinel already typed as char, so the null rows
				// need no cast.
				char nv = _resultProp.NullValue.CharValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (char)(ushort)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a double result; the (double) cast leaves the double difference unchanged, so
		/// 2.5 - 4 stores -1.5 exactly as computed.
		/// </summary>
		internal override void Combine(double[] col1, int[] col2, double[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				int nval2 = allowNull2 ? _props[1].NullValue.Int32Value : 0;
				double nv = _resultProp.NullValue.DoubleValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (double)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (double)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a float result from int input, rounding once after the subtraction is done in
		/// double; for example, 0.1 - 0 stores the float nearest 0.1.
		/// </summary>
		internal override void Combine(double[] col1, int[] col2, float[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				int nval2 = allowNull2 ? _props[1].NullValue.Int32Value : 0;
				float nv = _resultProp.NullValue.SingleValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (float)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a decimal result from int input, with the same OverflowException cases as the
		/// long-input decimal overload.
		/// </summary>
		internal override void Combine(double[] col1, int[] col2, decimal[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				int nval2 = allowNull2 ? _props[1].NullValue.Int32Value : 0;
				decimal nv = _resultProp.NullValue.DecimalValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Handles a short second column: each short widens to double exactly before subtracting,
		/// and the double result is then truncated into long.
		/// </summary>
		internal override void Combine(double[] col1, short[] col2, long[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				// The sentinel is read as Int16Value so it compares short against short with
				// col2's elements.
				short nval2 = allowNull2 ? _props[1].NullValue.Int16Value : (short)0;
				long nv = _resultProp.NullValue.Int64Value;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces an int result from short input; for example, 3.9 - (-2) = 5.9 gives 5.
		/// </summary>
		internal override void Combine(double[] col1, short[] col2, int[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				short nval2 = allowNull2 ? _props[1].NullValue.Int16Value : (short)0;
				int nv = _resultProp.NullValue.Int32Value;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a short result from short input; the only narrowing is double to short, so -1.5
		/// - 1 = -2.5 gives -2.
		/// </summary>
		internal override void Combine(double[] col1, short[] col2, short[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				short nval2 = allowNull2 ? _props[1].NullValue.Int16Value : (short)0;
				short nv = _resultProp.NullValue.Int16Value;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces an sbyte result from short input; for example, 20.2 - 25 = -4.8 gives -4 after
		/// truncation toward zero.
		/// </summary>
		internal override void Combine(double[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				short nval2 = allowNull2 ? _props[1].NullValue.Int16Value : (short)0;
				sbyte nv = _resultProp.NullValue.SByteValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a byte result from short input; for example, 255.0 - 0 = 255.0 gives 255.
		/// </summary>
		internal override void Combine(double[] col1, short[] col2, byte[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				short nval2 = allowNull2 ? _props[1].NullValue.Int16Value : (short)0;
				byte nv = _resultProp.NullValue.ByteValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a char result from short input by way of ushort, as in the int-input char
		/// overload; for example, 100.0 - 2 = 98.0 gives 'b'.
		/// </summary>
		internal override void Combine(double[] col1, short[] col2, char[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				short nval2 = allowNull2 ? _props[1].NullValue.Int16Value : (short)0;
				char nv = _resultProp.NullValue.CharValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (char)(ushort)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a double result from short input with no narrowing, storing each difference as
		/// computed.
		/// </summary>
		internal override void Combine(double[] col1, short[] col2, double[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				short nval2 = allowNull2 ? _props[1].NullValue.Int16Value : (short)0;
				double nv = _resultProp.NullValue.DoubleValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (double)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (double)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a float result from short input; the difference is formed in double and rounded
		/// once to float.
		/// </summary>
		internal override void Combine(double[] col1, short[] col2, float[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				short nval2 = allowNull2 ? _props[1].NullValue.Int16Value : (short)0;
				float nv = _resultProp.NullValue.SingleValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (float)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a decimal result from short input; the conversion throws OverflowException for
		/// NaN, infinite or too-large differences.
		/// </summary>
		internal override void Combine(double[] col1, short[] col2, decimal[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				short nval2 = allowNull2 ? _props[1].NullValue.Int16Value : (short)0;
				decimal nv = _resultProp.NullValue.DecimalValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Handles an sbyte second column: its sentinel is read through SByteValue so the
		/// comparison stays sbyte against sbyte, and the result is truncated into long.
		/// </summary>
		internal override void Combine(double[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				// The (sbyte)0 placeholder matches nval2's type and is never compared while
				// allowNull2 is false.
				sbyte nval2 = allowNull2 ? _props[1].NullValue.SByteValue : (sbyte)0;
				long nv = _resultProp.NullValue.Int64Value;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces an int result from sbyte input; for example, 1.75 - (-1) = 2.75 gives 2.
		/// </summary>
		internal override void Combine(double[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				sbyte nval2 = allowNull2 ? _props[1].NullValue.SByteValue : (sbyte)0;
				int nv = _resultProp.NullValue.Int32Value;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a short result from sbyte input; for example, -0.5 - 127 = -127.5 gives -127
		/// after truncation toward zero.
		/// </summary>
		internal override void Combine(double[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				sbyte nval2 = allowNull2 ? _props[1].NullValue.SByteValue : (sbyte)0;
				short nv = _resultProp.NullValue.Int16Value;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces an sbyte result from sbyte input; for example, 5.9 - 3 = 2.9 gives 2.
		/// </summary>
		internal override void Combine(double[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				sbyte nval2 = allowNull2 ? _props[1].NullValue.SByteValue : (sbyte)0;
				sbyte nv = _resultProp.NullValue.SByteValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a byte result from sbyte input; for example, 12.0 - (-3) = 15.0 gives 15.
		/// </summary>
		internal override void Combine(double[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				sbyte nval2 = allowNull2 ? _props[1].NullValue.SByteValue : (sbyte)0;
				byte nv = _resultProp.NullValue.ByteValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (byte)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a char result from sbyte input through the same ushort step as the other char
		/// overloads; for example, 48.0 - 0 = 48.0 gives '0'.
		/// </summary>
		internal override void Combine(double[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				sbyte nval2 = allowNull2 ? _props[1].NullValue.SByteValue : (sbyte)0;
				char nv = _resultProp.NullValue.CharValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (char)(ushort)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (char)(ushort)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a double result from sbyte input; each sbyte widens exactly, so the stored
		/// value is the plain double difference.
		/// </summary>
		internal override void Combine(double[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				sbyte nval2 = allowNull2 ? _props[1].NullValue.SByteValue : (sbyte)0;
				double nv = _resultProp.NullValue.DoubleValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (double)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (double)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a float result from sbyte input, rounded once from the double difference.
		/// </summary>
		internal override void Combine(double[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				sbyte nval2 = allowNull2 ? _props[1].NullValue.SByteValue : (sbyte)0;
				float nv = _resultProp.NullValue.SingleValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (float)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (float)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a decimal result from sbyte input; OverflowException arises for NaN, infinite
		/// or out-of-range differences, as in the other decimal overloads.
		/// </summary>
		internal override void Combine(double[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				sbyte nval2 = allowNull2 ? _props[1].NullValue.SByteValue : (sbyte)0;
				decimal nv = _resultProp.NullValue.DecimalValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (decimal)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Handles a byte second column: the byte sentinel comes from ByteValue, and differences
		/// are truncated into long, so 300.7 - 200 = 100.7 gives 100.
		/// </summary>
		internal override void Combine(double[] col1, byte[] col2, long[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				// The (byte)0 placeholder only fills nval2 when col2 disallows nulls; the &&
				// short-circuit keeps it from being compared.
				byte nval2 = allowNull2 ? _props[1].NullValue.ByteValue : (byte)0;
				long nv = _resultProp.NullValue.Int64Value;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (long)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (long)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces an int result from byte input; for example, 0.5 - 1 = -0.5 gives 0, because
		/// truncation is toward zero.
		/// </summary>
		internal override void Combine(double[] col1, byte[] col2, int[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				byte nval2 = allowNull2 ? _props[1].NullValue.ByteValue : (byte)0;
				int nv = _resultProp.NullValue.Int32Value;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (int)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (int)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces a short result from byte input; for example, 1000.25 - 255 = 745.25 gives 745.
		/// </summary>
		internal override void Combine(double[] col1, byte[] col2, short[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				byte nval2 = allowNull2 ? _props[1].NullValue.ByteValue : (byte)0;
				short nv = _resultProp.NullValue.Int16Value;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (short)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (short)(col1[i] - col2[i]);
			}
		}

		/// <summary>
		/// Produces an sbyte result from byte input; for example, 9.99 - 4 = 5.99 gives 5.
		/// </summary>
		internal override void Combine(double[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_hasNull)
			{
				bool allowNull1 = _props[0].AllowNull, allowNull2 = _props[1].AllowNull;
				double nval1 = allowNull1 ? _props[0].NullValue.DoubleValue : 0.0;
				byte nval2 = allowNull2 ? _props[1].NullValue.ByteValue : (byte)0;
				sbyte nv = _resultProp.NullValue.SByteValue;
				for (int i = 0; i < count && !_break; i++)
				{
					if (allowNull1 && nval1 == col1[i] || allowNull2 && nval2 == col2[i])
						res[i] = nv;
					else
						res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_break; i++)
					res[i] = (sbyte)(col1[i] - col2[i]);
			}
		}

	}
}
