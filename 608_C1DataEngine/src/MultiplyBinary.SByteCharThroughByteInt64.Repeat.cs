/*
 * Multiplies two input columns row by row into an output column, with one overload for each
 * combination of element types. Every overload follows the same path. When the inherited _checked
 * flag is set, it reads each input's AllowNull and NullValue from _inputs[0] and _inputs[1] and
 * the output sentinel from _output, then writes that sentinel wherever either operand equals its
 * input's sentinel. Otherwise it multiplies every row without looking at sentinels. Each loop
 * reads the shared _cancelled flag before every row. Callers must pass arrays holding at least
 * count elements.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Only rows 0 to count-1 are touched, so a count of zero or less writes nothing. An array
	/// shorter than count throws IndexOutOfRangeException once the loop reaches its end, after the
	/// earlier rows have already been written.
	/// </summary>
	internal class MultiplyBinary : BinaryOperation
	{
		#region Sbyte

		/// <summary>
		/// sbyte times char promotes both operands to int, so the product is exact (at most 128 ×
		/// 65535 in magnitude) and converts to decimal implicitly without rounding. Example: -3
		/// times 'A' (65) gives -195m.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, decimal[] res, int count)
		{
			// _checked picks the sentinel-aware path. When it is false, a sentinel stored in an
			// input is multiplied like ordinary data.
			if (this._checked)
			{
				// AllowNull is read once before the loop rather than once per row.
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				// The zero placeholder used when a column does not allow nulls is never compared,
				// because the && in the row test short-circuits on canBeNull1 or canBeNull2 first.
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				char nullValue2 = canBeNull2 ? _inputs[1].NullValue.CharValue : (char)0;

				// Fetched once; every row treated as null receives this same value instead of a
				// product.
				decimal resNullValue = _output.NullValue.DecimalValue;
				for (int i = 0; i < count; i++)
				{
					// Cancellation is polled before each row, so a cancelled run returns with res
					// filled only up to the current index and later entries left unchanged.
					if (_cancelled) return;

					// A row is null if either operand matches its column's sentinel. For example,
					// with nullValue1 = -128, a row with col1 = -128 gets resNullValue whatever
					// col2 holds.
					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				// No sentinel comparison here, so every row gets a product.
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// sbyte times double yields a double, and the cast to long truncates toward zero, so -3 ×
		/// 2.7 ≈ -8.1 becomes -8. In an unchecked context the language leaves the result
		/// unspecified for NaN, infinite or out-of-range products.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, long[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				// The second column's sentinel is a double, so the row test is exact
				// floating-point equality.
				double nullValue2 = canBeNull2 ? _inputs[1].NullValue.DoubleValue : (double)0;
				
				long resNullValue = _output.NullValue.Int64Value;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					// Exact equality means a NaN sentinel never matches any row, NaN included,
					// while an infinite sentinel does match an equal infinity.
					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Same computation as the long overload but narrowed to int. Fractions are dropped, not
		/// rounded: 7 × 0.9 ≈ 6.3 becomes 6.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, int[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				double nullValue2 = canBeNull2 ? _inputs[1].NullValue.DoubleValue : (double)0;
				
				int resNullValue = _output.NullValue.Int32Value;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The double product is narrowed to short. An in-range example: 100 × 2.5 = 250.0 becomes
		/// 250.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, short[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				double nullValue2 = canBeNull2 ? _inputs[1].NullValue.DoubleValue : (double)0;
				
				short resNullValue = _output.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Only products from about -128.99 to 127.99 have an sbyte value. In range, -10 × 1.25 =
		/// -12.5 truncates toward zero to -12.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, sbyte[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				double nullValue2 = canBeNull2 ? _inputs[1].NullValue.DoubleValue : (double)0;
				
				sbyte resNullValue = _output.NullValue.SByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Only products from just above -1 up to just below 256 truncate into byte's range. For
		/// example, 3 × 1.9 ≈ 5.7 becomes 5.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, byte[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				double nullValue2 = canBeNull2 ? _inputs[1].NullValue.DoubleValue : (double)0;
				
				byte resNullValue = _output.NullValue.ByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The product is truncated to a UTF-16 code unit, so 13 × 5.0 = 65.0 becomes 'A'.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, char[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				double nullValue2 = canBeNull2 ? _inputs[1].NullValue.DoubleValue : (double)0;
				
				char resNullValue = _output.NullValue.CharValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The product is already a double, so the cast changes nothing. sbyte converts to double
		/// exactly, and the only rounding is that of the multiplication itself.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, double[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				double nullValue2 = canBeNull2 ? _inputs[1].NullValue.DoubleValue : (double)0;
				
				double resNullValue = _output.NullValue.DoubleValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (double)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The product is computed in double and then rounded to float, so a result exact in double
		/// may lose digits beyond float's roughly seven significant digits.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, float[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				double nullValue2 = canBeNull2 ? _inputs[1].NullValue.DoubleValue : (double)0;
				
				float resNullValue = _output.NullValue.SingleValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The explicit double-to-decimal conversion throws OverflowException when the product is
		/// NaN, infinite or beyond decimal's range. So a NaN or infinite col2 value that is not the
		/// sentinel aborts the whole call, leaving later rows unwritten.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, decimal[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				double nullValue2 = canBeNull2 ? _inputs[1].NullValue.DoubleValue : (double)0;
				
				decimal resNullValue = _output.NullValue.DecimalValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					// The sentinel test runs before the conversion, so a row whose col2 equals an
					// infinite sentinel is caught here and never reaches the throwing cast.
					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				// Without sentinel checks, any NaN or infinite col2 value reaches the decimal
				// conversion and throws.
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// sbyte times float is computed in float precision, not double, so the product carries
		/// float rounding before truncation. For example, -5 × 1.5f = -7.5f becomes -7.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, long[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				float nullValue2 = canBeNull2 ? _inputs[1].NullValue.SingleValue : (float)0;
				
				long resNullValue = _output.NullValue.Int64Value;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The float product is narrowed to int, so 9 × 0.5f = 4.5f becomes 4.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, int[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				float nullValue2 = canBeNull2 ? _inputs[1].NullValue.SingleValue : (float)0;
				
				int resNullValue = _output.NullValue.Int32Value;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The float product is narrowed to short; 20 × 2.5f = 50f becomes 50.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, short[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				float nullValue2 = canBeNull2 ? _inputs[1].NullValue.SingleValue : (float)0;
				
				short resNullValue = _output.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The float product is narrowed to sbyte; in range, 6 × -2.5f = -15f becomes -15.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, sbyte[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				float nullValue2 = canBeNull2 ? _inputs[1].NullValue.SingleValue : (float)0;
				
				sbyte resNullValue = _output.NullValue.SByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Only products from just above -1 up to just below 256 fit a byte. For example, 8 × 3.25f
		/// = 26f becomes 26.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, byte[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				float nullValue2 = canBeNull2 ? _inputs[1].NullValue.SingleValue : (float)0;
				
				byte resNullValue = _output.NullValue.ByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The float product is truncated to a character code, so 11 × 6f = 66f becomes 'B'.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, char[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				float nullValue2 = canBeNull2 ? _inputs[1].NullValue.SingleValue : (float)0;
				
				char resNullValue = _output.NullValue.CharValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The float product widens to double exactly, so the result keeps float precision rather
		/// than gaining double precision.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, double[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				float nullValue2 = canBeNull2 ? _inputs[1].NullValue.SingleValue : (float)0;
				
				double resNullValue = _output.NullValue.DoubleValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (double)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The cast is a no-op, since sbyte times float is already float.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, float[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				float nullValue2 = canBeNull2 ? _inputs[1].NullValue.SingleValue : (float)0;
				
				float resNullValue = _output.NullValue.SingleValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The float product converts to decimal explicitly, which throws OverflowException for NaN
		/// or infinite products. Since an sbyte is always finite, those can only come from a NaN or
		/// infinite col2.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, decimal[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				float nullValue2 = canBeNull2 ? _inputs[1].NullValue.SingleValue : (float)0;
				
				decimal resNullValue = _output.NullValue.DecimalValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// col2 is cast to sbyte before multiplying, so the decimal's fraction is dropped toward
		/// zero first: 5 × 2.9m computes 5 × 2 = 10, not 14.5. The decimal-to-sbyte conversion
		/// throws OverflowException when the integer part lies outside -128..127, whether or not
		/// the context is checked.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, long[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				decimal nullValue2 = canBeNull2 ? _inputs[1].NullValue.DecimalValue : (decimal)0;
				
				long resNullValue = _output.NullValue.Int64Value;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					// The full decimal is compared with the sentinel before the cast. So a
					// sentinel such as 1000m is caught here and never reaches the throwing
					// conversion.
					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = col1[i] * (sbyte)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					// Without sentinel checks, every col2 value must have an integer part within
					// -128..127, or the call throws partway through.
					res[i] = col1[i] * (sbyte)col2[i];
				}
			}
		}

		/// <summary>
		/// The product of two sbytes is an int no larger than 16384 in magnitude (-128 × -128). It
		/// therefore stores into int with no cast and no loss.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, int[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				decimal nullValue2 = canBeNull2 ? _inputs[1].NullValue.DecimalValue : (decimal)0;
				
				int resNullValue = _output.NullValue.Int32Value;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = col1[i] * (sbyte)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = col1[i] * (sbyte)col2[i];
				}
			}
		}

		/// <summary>
		/// Because the magnitude never exceeds 16384, the explicit short cast keeps every product
		/// unchanged: -128 × -128 = 16384 fits.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, short[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				decimal nullValue2 = canBeNull2 ? _inputs[1].NullValue.DecimalValue : (decimal)0;
				
				short resNullValue = _output.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (short)(col1[i] * (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (short)(col1[i] * (sbyte)col2[i]);
				}
			}
		}

		/// <summary>
		/// Here the int product can exceed sbyte's range, for example 20 × 10m = 200. Within range,
		/// -6 × 3.7m computes -6 × 3 = -18.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				decimal nullValue2 = canBeNull2 ? _inputs[1].NullValue.DecimalValue : (decimal)0;
				
				sbyte resNullValue = _output.NullValue.SByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (sbyte)(col1[i] * (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (sbyte)(col1[i] * (sbyte)col2[i]);
				}
			}
		}

		/// <summary>
		/// The int product is narrowed to byte. An in-range example: 12 × 10.5m computes 12 × 10 =
		/// 120.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, byte[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				decimal nullValue2 = canBeNull2 ? _inputs[1].NullValue.DecimalValue : (decimal)0;
				
				byte resNullValue = _output.NullValue.ByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (byte)(col1[i] * (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (byte)(col1[i] * (sbyte)col2[i]);
				}
			}
		}

		/// <summary>
		/// The int product becomes a character code: 5 × 13.2m computes 5 × 13 = 65, which is 'A'.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, char[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				decimal nullValue2 = canBeNull2 ? _inputs[1].NullValue.DecimalValue : (decimal)0;
				
				char resNullValue = _output.NullValue.CharValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (char)(col1[i] * (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (char)(col1[i] * (sbyte)col2[i]);
				}
			}
		}

		/// <summary>
		/// The int product converts to double exactly, so the only loss is the fraction dropped
		/// from col2: -7 × 1.99m gives -7.0.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, double[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				decimal nullValue2 = canBeNull2 ? _inputs[1].NullValue.DecimalValue : (decimal)0;
				
				double resNullValue = _output.NullValue.DoubleValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (double)(col1[i] * (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (double)(col1[i] * (sbyte)col2[i]);
				}
			}
		}

		/// <summary>
		/// Every product up to 16384 in magnitude is exactly representable in float, so the result
		/// equals the integer product. For example, 9 × -4.5m gives -36f, since -4.5m truncates to
		/// -4.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, float[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				decimal nullValue2 = canBeNull2 ? _inputs[1].NullValue.DecimalValue : (decimal)0;
				
				float resNullValue = _output.NullValue.SingleValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (float)(col1[i] * (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (float)(col1[i] * (sbyte)col2[i]);
				}
			}
		}

		/// <summary>
		/// Although both col2 and res are decimal, the multiplication is done in int after
		/// truncating col2. So 3 × 0.5m gives 0m, because 0.5m truncates to 0.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				sbyte nullValue1 = canBeNull1 ? _inputs[0].NullValue.SByteValue : (sbyte)0;
				decimal nullValue2 = canBeNull2 ? _inputs[1].NullValue.DecimalValue : (decimal)0;
				
				decimal resNullValue = _output.NullValue.DecimalValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (decimal)(col1[i] * (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (decimal)(col1[i] * (sbyte)col2[i]);
				}
			}
		}
		#endregion Sbyte

		#region Byte

		/// <summary>
		/// byte is promoted to long, so the multiplication is 64-bit: 200 × 3L = 600. A product
		/// beyond long's range wraps in an unchecked context and throws OverflowException in a
		/// checked one.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, long[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				byte nullValue1 = canBeNull1 ? _inputs[0].NullValue.ByteValue : (byte)0;
				long nullValue2 = canBeNull2 ? _inputs[1].NullValue.Int64Value : (long)0;
				
				long resNullValue = _output.NullValue.Int64Value;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					// The long sentinel is compared before multiplying, so a sentinel value never
					// enters the 64-bit product on this path.
					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// The explicit (long) cast on col1 matches the promotion C# already applies, so the
		/// product is computed in 64 bits before (int) narrows it. For example, 255 × 10,000,000L =
		/// 2,550,000,000 exceeds int's range, and an unchecked context keeps only its low 32 bits.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, int[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				byte nullValue1 = canBeNull1 ? _inputs[0].NullValue.ByteValue : (byte)0;
				long nullValue2 = canBeNull2 ? _inputs[1].NullValue.Int64Value : (long)0;
				
				int resNullValue = _output.NullValue.Int32Value;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (int)(((long)col1[i]) * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (int)(((long)col1[i]) * col2[i]);
				}
			}
		}

		/// <summary>
		/// The 64-bit product is narrowed to short: 200 × 100L = 20000 fits, while 200 × 200L =
		/// 40000 does not and becomes -25536 in an unchecked context.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, short[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				byte nullValue1 = canBeNull1 ? _inputs[0].NullValue.ByteValue : (byte)0;
				long nullValue2 = canBeNull2 ? _inputs[1].NullValue.Int64Value : (long)0;
				
				short resNullValue = _output.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (short)(((long)col1[i]) * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (short)(((long)col1[i]) * col2[i]);
				}
			}
		}

		/// <summary>
		/// The 64-bit product is narrowed to sbyte: 25 × 5L = 125 fits, while 200 × 3L = 600 keeps
		/// only its low byte, 88, in an unchecked context.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, sbyte[] res, int count)
		{
			if (this._checked)
			{
				bool canBeNull1 = _inputs[0].AllowNull;
				bool canBeNull2 = _inputs[1].AllowNull;
							
				byte nullValue1 = canBeNull1 ? _inputs[0].NullValue.ByteValue : (byte)0;
				long nullValue2 = canBeNull2 ? _inputs[1].NullValue.Int64Value : (long)0;
				
				sbyte resNullValue = _output.NullValue.SByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					// As in every overload, a matching sentinel in either column overrides the
					// product entirely.
					if ((canBeNull1 && nullValue1 == col1[i]) 
						|| (canBeNull2 && nullValue2 == col2[i])
						)
						res[i] = resNullValue;
					else
						res[i] = (sbyte)(((long)col1[i]) * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) return;

					res[i] = (sbyte)(((long)col1[i]) * col2[i]);
				}
			}
		}
		#endregion Byte
	}
}
