/*
 * Adds two columns element by element, where the left column holds char values and the right holds
 * short, sbyte, byte, char or double values, writing each sum into a result array of a given type.
 * Each Op overload handles one pairing of right-operand type and result type, and they all follow
 * the same two-branch shape. When _allowNulls is set, a row becomes OutputValue's null sentinel if
 * an operand equals its node's NullValue and that node reports AllowNull; otherwise every row is
 * simply summed. Every loop also checks the shared _canceled flag before each row, so a
 * cancellation stops the work and leaves later result slots untouched.
 */
using C1.Util;

namespace C1.DataEngine
{
	/// <summary>
	/// _nodes[0] describes the left operand and _nodes[1] the right, as the null lookups pair them
	/// with col1 and col2; callers must pass arrays holding at least count elements, or indexing
	/// throws.
	/// </summary>
	internal class AdditionBinary : BinaryArrayOperation
	{
		#region sum: typed foreach methods

		/// <summary>
		/// char plus short is promoted to int before the byte cast, so the cast keeps only the low
		/// 8 bits in an unchecked context: 65 + 200 = 265 gives 9, and 65 + (-100) = -35 gives 221.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, byte[] res, int count)
		{
			// The null-aware branch costs two comparisons per row, so the plain loop below is used
			// when nulls are not in play at all.
			if(_allowNulls)
			{
				// A column that does not allow nulls is never tested, because the && in the row
				// test short-circuits on these flags.
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				// The '\0' and 0 fallbacks are only placeholders; they are never compared, because
				// allow0 or allow1 is false whenever they are used.
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.Int16Value : 0;
				// The result sentinel is read once here rather than per row, and it must match the
				// result array's element type, hence ByteValue for a byte result.
				var nullRes = OutputValue.NullValue.ByteValue;
				// Stopping on _canceled leaves res[i] and every later slot holding whatever they
				// held before.
				for(int i = 0; i < count && !_canceled; i++)
				{
					// One null operand is enough to make the row null; the sum is skipped, so a
					// sentinel value never leaks into arithmetic.
					if((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						// The addition happens in int, so it cannot overflow before the cast; only
						// the narrowing to byte drops bits.
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
				for(int i = 0; i < count && !_canceled; i++)
				 res[i] = (byte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The int sum is cast back to char, so a negative sum wraps: 0 + (-1) = -1 becomes 65535,
		/// and 65535 + 1 becomes 0.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.Int16Value : 0;
				// The char-typed null sentinel of the output is used, matching the char result
				// array.
				var nullRes = OutputValue.NullValue.CharValue;
				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count && !_canceled; i++)
					res[i] = (char)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The int sum converts to double with no loss, since any char plus short lies between
		/// -32768 and 98302.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.Int16Value : 0;
				var nullRes = OutputValue.NullValue.DoubleValue;
				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
				for (int i = 0; i < count && !_canceled; i++)
					res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// No cast is needed because int converts implicitly to float, and every possible sum here,
		/// up to 65535 + 32767 = 98302, is well inside the range float stores exactly.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.Int16Value : 0;
				var nullRes = OutputValue.NullValue.SingleValue;
				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
				for (int i = 0; i < count && !_canceled; i++)
					res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// The int sum converts implicitly to decimal, so every row value is exact; only the null
		/// sentinel comes from OutputValue.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.Int16Value : 0;
				var nullRes = OutputValue.NullValue.DecimalValue;
				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
				for (int i = 0; i < count && !_canceled; i++)
					res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// char plus sbyte is summed as int and then widened to long, so negatives stay correct: 65
		/// + (-128) = -63.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, long[] res, int count)
		{
			if(_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.SByteValue : 0;
				var nullRes = OutputValue.NullValue.Int64Value;
				for(int i = 0; i < count && !_canceled; i++)
				{
					if((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
				for(int i = 0; i < count && !_canceled; i++)
				 res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// The result stays int with no cast, and it cannot overflow because the sum lies between
		/// -128 and 65662.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, int[] res, int count)
		{
			if(_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.SByteValue : 0;
				var nullRes = OutputValue.NullValue.Int32Value;
				for(int i = 0; i < count && !_canceled; i++)
				{
					if((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
				for(int i = 0; i < count && !_canceled; i++)
				 res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// The int sum is narrowed to short, so values above 32767 wrap in an unchecked context:
		/// 65535 + 127 = 65662 becomes 126.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, short[] res, int count)
		{
			if(_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.SByteValue : 0;
				var nullRes = OutputValue.NullValue.Int16Value;
				for(int i = 0; i < count && !_canceled; i++)
				{
					if((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
				for(int i = 0; i < count && !_canceled; i++)
				 res[i] = (short)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Narrowing to sbyte keeps the low 8 bits as signed: 65 + 100 = 165 becomes -91.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if(_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.SByteValue : 0;
				var nullRes = OutputValue.NullValue.SByteValue;
				for(int i = 0; i < count && !_canceled; i++)
				{
					if((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
				for(int i = 0; i < count && !_canceled; i++)
				 res[i] = (sbyte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Narrowing to byte makes negative sums wrap upward: 65 + (-70) = -5 becomes 251.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, byte[] res, int count)
		{
			if(_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.SByteValue : 0;
				var nullRes = OutputValue.NullValue.ByteValue;
				for(int i = 0; i < count && !_canceled; i++)
				{
					if((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
				for(int i = 0; i < count && !_canceled; i++)
				 res[i] = (byte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// A negative sbyte can drive the sum below zero, which wraps under the char cast: 10 +
		/// (-20) = -10 becomes 65526.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.SByteValue : 0;
				var nullRes = OutputValue.NullValue.CharValue;
				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count && !_canceled; i++)
					res[i] = (char)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Every char plus sbyte sum converts exactly to double, so only the null test changes row
		/// values.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.SByteValue : 0;
				var nullRes = OutputValue.NullValue.DoubleValue;
				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
				for (int i = 0; i < count && !_canceled; i++)
					res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// Sums range from -128 to 65662 and all convert exactly to float.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.SByteValue : 0;
				var nullRes = OutputValue.NullValue.SingleValue;
				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
				for (int i = 0; i < count && !_canceled; i++)
					res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// Same null handling as the other overloads, with the int sum converted implicitly to
		/// decimal.
		/// </summary>
		internal override void Op(char[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.SByteValue : 0;
				var nullRes = OutputValue.NullValue.DecimalValue;
				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
				for (int i = 0; i < count && !_canceled; i++)
					res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// char plus byte is always non-negative, from 0 to 65790, and is widened to long without
		/// loss.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, long[] res, int count)
		{
			if(_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				// ByteValue is compared with a byte column, while the placeholder 0 is never read
				// because allow1 guards the test.
				var null1 = allow1 ? _nodes[1].NullValue.ByteValue : 0;
				var nullRes = OutputValue.NullValue.Int64Value;
				for(int i = 0; i < count && !_canceled; i++)
				{
					if((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
				for(int i = 0; i < count && !_canceled; i++)
				 res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// The int result needs no cast; the largest sum, 65535 + 255 = 65790, fits easily.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, int[] res, int count)
		{
			if(_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.ByteValue : 0;
				var nullRes = OutputValue.NullValue.Int32Value;
				for(int i = 0; i < count && !_canceled; i++)
				{
					if((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
				for(int i = 0; i < count && !_canceled; i++)
				 res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// The short cast wraps sums above 32767 in an unchecked context: 40000 + 0 becomes -25536.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, short[] res, int count)
		{
			if(_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.ByteValue : 0;
				var nullRes = OutputValue.NullValue.Int16Value;
				for(int i = 0; i < count && !_canceled; i++)
				{
					if((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
				for(int i = 0; i < count && !_canceled; i++)
				 res[i] = (short)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The sbyte cast reinterprets the low 8 bits as signed: 100 + 50 = 150 becomes -106.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, sbyte[] res, int count)
		{
			if(_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.ByteValue : 0;
				var nullRes = OutputValue.NullValue.SByteValue;
				for(int i = 0; i < count && !_canceled; i++)
				{
					if((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
				for(int i = 0; i < count && !_canceled; i++)
				 res[i] = (sbyte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Byte results wrap at 256: 255 + 1 = 256 becomes 0, and 200 + 100 = 300 becomes 44.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, byte[] res, int count)
		{
			if(_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.ByteValue : 0;
				var nullRes = OutputValue.NullValue.ByteValue;
				for(int i = 0; i < count && !_canceled; i++)
				{
					if((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
				for(int i = 0; i < count && !_canceled; i++)
				 res[i] = (byte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Char results wrap at 65536: 65535 + 1 becomes 0.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.ByteValue : 0;
				var nullRes = OutputValue.NullValue.CharValue;
				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count && !_canceled; i++)
					res[i] = (char)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The non-negative int sum converts exactly to double.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.ByteValue : 0;
				var nullRes = OutputValue.NullValue.DoubleValue;
				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
				for (int i = 0; i < count && !_canceled; i++)
					res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// The largest sum, 65790, is well within float's exact integer range, so no rounding
		/// occurs.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.ByteValue : 0;
				var nullRes = OutputValue.NullValue.SingleValue;
				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
				for (int i = 0; i < count && !_canceled; i++)
					res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// The int sum converts to decimal exactly; null rows receive OutputValue's decimal
		/// sentinel instead.
		/// </summary>
		internal override void Op(char[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.ByteValue : 0;
				var nullRes = OutputValue.NullValue.DecimalValue;
				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
				for (int i = 0; i < count && !_canceled; i++)
					res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// Both operands are char, so C# adds them as int; the sum from 0 to 131070 widens to long
		/// unchanged.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, long[] res, int count)
		{
			if(_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				// Both operands use CharValue sentinels here, one taken from each node, so the two
				// columns may use different null markers.
				var null1 = allow1 ? _nodes[1].NullValue.CharValue : '\0';
				var nullRes = OutputValue.NullValue.Int64Value;
				for(int i = 0; i < count && !_canceled; i++)
				{
					if((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
				for(int i = 0; i < count && !_canceled; i++)
				 res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// The int result holds any sum of two chars, up to 65535 + 65535 = 131070, without
		/// overflow.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, int[] res, int count)
		{
			if(_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.CharValue : '\0';
				var nullRes = OutputValue.NullValue.Int32Value;
				for(int i = 0; i < count && !_canceled; i++)
				{
					if((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
				for(int i = 0; i < count && !_canceled; i++)
				 res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// Narrowing to short wraps sums above 32767 in an unchecked context: 30000 + 30000 = 60000
		/// becomes -5536.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, short[] res, int count)
		{
			if(_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.CharValue : '\0';
				var nullRes = OutputValue.NullValue.Int16Value;
				for(int i = 0; i < count && !_canceled; i++)
				{
					if((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
				for(int i = 0; i < count && !_canceled; i++)
				 res[i] = (short)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Narrowing to sbyte keeps the low 8 bits as signed: 65 + 65 = 130 becomes -126.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, sbyte[] res, int count)
		{
			if(_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.CharValue : '\0';
				var nullRes = OutputValue.NullValue.SByteValue;
				for(int i = 0; i < count && !_canceled; i++)
				{
					if((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
				for(int i = 0; i < count && !_canceled; i++)
				 res[i] = (sbyte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Byte results keep the sum modulo 256: 200 + 100 = 300 becomes 44.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, byte[] res, int count)
		{
			if(_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.CharValue : '\0';
				var nullRes = OutputValue.NullValue.ByteValue;
				for(int i = 0; i < count && !_canceled; i++)
				{
					if((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
				for(int i = 0; i < count && !_canceled; i++)
				 res[i] = (byte)(col1[i] + col2[i]);
		}
		/// <summary>
		/// The cast back to char wraps at 65536: 65535 + 2 = 65537 becomes 1.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.CharValue : '\0';
				var nullRes = OutputValue.NullValue.CharValue;
				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
				for (int i = 0; i < count && !_canceled; i++)
					res[i] = (char)(col1[i] + col2[i]);
		}
		/// <summary>
		/// Two chars sum to at most 131070, which double holds exactly.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.CharValue : '\0';
				var nullRes = OutputValue.NullValue.DoubleValue;
				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
				for (int i = 0; i < count && !_canceled; i++)
					res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// Sums of two chars stay far below float's exact integer limit, so each row is exact.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.CharValue : '\0';
				var nullRes = OutputValue.NullValue.SingleValue;
				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
				for (int i = 0; i < count && !_canceled; i++)
					res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// The int sum of two chars converts to decimal exactly.
		/// </summary>
		internal override void Op(char[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				var null1 = allow1 ? _nodes[1].NullValue.CharValue : '\0';
				var nullRes = OutputValue.NullValue.DecimalValue;
				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						res[i] = col1[i] + col2[i];
					}
				}
			}
			else
				for (int i = 0; i < count && !_canceled; i++)
					res[i] = col1[i] + col2[i];
		}
		/// <summary>
		/// Here C# promotes the char to double, and the (long) cast truncates toward zero: 65 + 2.9
		/// = 67.9 becomes 67, and 0 + (-1.5) becomes -1.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, long[] res, int count)
		{
			if(_allowNulls)
			{
				var allow0 = _nodes[0].AllowNull;
				var allow1 = _nodes[1].AllowNull;
				var null0 = allow0 ? _nodes[0].NullValue.CharValue : '\0';
				// The right column's null marker is a double, and it is matched by exact equality
				// against col2[i].
				var null1 = allow1 ? _nodes[1].NullValue.DoubleValue : (double)0;
				var nullRes = OutputValue.NullValue.Int64Value;
				for(int i = 0; i < count && !_canceled; i++)
				{
					if((allow0 && null0 == col1[i]) || (allow1 && null1 == col2[i]))
					{
						res[i] = nullRes;
					}
					else
					{
						// The sum is computed fully in double before the cast, so the fractional
						// part is dropped only once per row.
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}
			else
				for(int i = 0; i < count && !_canceled; i++)
				 res[i] = (long)(col1[i] + col2[i]);
		}
		#endregion
	}
}
